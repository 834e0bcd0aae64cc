namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// Loads sprite sets.
	/// </summary>
	public class LoadSprites
	{
		// ポップアップメニューの画像を読み込み
		public void PopupMenuSprites()
		{
			throw new global::System.NotImplementedException();
		}
	}
}
