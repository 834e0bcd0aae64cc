namespace CaltaDex
{
	/// <summary>
	/// The scene and map state of a save file.
	/// </summary>
	public class SaveListManager
	{
		// マップリストの状態 (serialized by MapListManager)
		public string mapSaveList;

		// アドベンチャー中のセーブか
		public bool IsAdventure()
		{
			throw new global::System.NotImplementedException();
		}

		// マップ中のセーブか
		public bool IsMap()
		{
			throw new global::System.NotImplementedException();
		}
	}
}
