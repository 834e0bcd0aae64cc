namespace CaltaDex.System
{
	/// <summary>
	/// Save file locations and names.
	/// </summary>
	public static class SaveUtility
	{
		// セーブデータのフォルダ
		public static string SaveDataPath
		{
			get { throw new global::System.NotImplementedException(); }
		}

		// セーブ種別と番号からファイル名を作成
		public static string RenameSaveFileName(string type, string number)
		{
			throw new global::System.NotImplementedException();
		}
	}
}
