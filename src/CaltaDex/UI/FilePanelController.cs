namespace CaltaDex.UI
{
	/// <summary>
	/// A save file panel of the save/load screen.
	/// </summary>
	public class FilePanelController : UIBaseObjectController
	{
		// セーブ種別 (TitleController reads the names: NormalSave, QuickSave, AutoSave)
		public enum FilePanelType
		{
			NormalSave = 0,
			QuickSave,
			AutoSave
		}
	}
}
