namespace CaltaDex.UI
{
	/// <summary>
	/// The adventure screen.
	/// </summary>
	public class AdventureController : UIBaseObjectController
	{
		// メッセージウィンドウを取得
		public static MessageWindowController GetMessageWindow()
		{
			throw new global::System.NotImplementedException();
		}
	}
}
