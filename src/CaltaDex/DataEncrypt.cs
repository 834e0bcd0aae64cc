namespace CaltaDex
{
	/// <summary>
	/// Reads save files.
	/// </summary>
	public class DataEncrypt
	{
		// セーブファイルを読み込んで復号
		public bool ReadAndDecript(string fileName, out PackSaveData data)
		{
			throw new global::System.NotImplementedException();
		}
	}
}
