namespace CaltaDex.UI
{
	/// <summary>
	/// The adventure's message window.
	/// </summary>
	public class MessageWindowController : UIBaseObjectController
	{
		// 顔グラフィックを消去
		public void FacePanelRemove()
		{
			throw new global::System.NotImplementedException();
		}
	}
}
