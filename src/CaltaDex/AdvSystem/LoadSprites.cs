namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// Loads sprite sets (through LoadSpriteTexture's loader).
	/// </summary>
	public class LoadSprites
	{
		// ポップアップメニューの画像を読み込み (menu/)
		public void PopupMenuSprites()
		{
			LoadSpriteTexture.Instance.Load("menu/", "btn_save", "btn_load", "btn_menu", "btn_config", "btn_qsave", "btn_qload");
		}
	}
}
