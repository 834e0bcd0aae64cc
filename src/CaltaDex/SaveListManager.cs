using CaltaDex.AdvSystem;
using Labyrinth;

namespace CaltaDex
{
	/// <summary>
	/// The scene and map state of a save file.
	/// </summary>
	public class SaveListManager
	{
		// マップリストの状態 (the whole MapListManager, private members included)
		public MapListManager mapSaveList;

		// セーブしたシーン (the class name of the scene opened with SetScene)
		public string sceneName;

		// アドベンチャー中のセーブか
		public bool IsAdventure()
		{
			return sceneName == nameof(AdventureSceneController);
		}

		// マップ中のセーブか
		public bool IsMap()
		{
			return sceneName == nameof(MapSceneController);
		}
	}
}
