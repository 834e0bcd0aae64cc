using UnityEngine;

namespace CaltaDex
{
	/// <summary>
	/// Helpers shared by the game's scenes.
	/// </summary>
	public static class SystemUtility_Game
	{
		// シーンプレハブの親を取得
		public static GameObject GetScenePrefabParent()
		{
			return GameObject.Find(ScenePrefabParentName);
		}

		// シーンプレハブの親の名前 (GameManager creates it at boot)
		public const string ScenePrefabParentName = "Canvas";

		// システムボタンのクリック音
		public static void ButtonClick(string name)
		{
			throw new global::System.NotImplementedException();
		}

		// システムボタンの選択音
		public static void NormalButtonSelect(string name)
		{
			throw new global::System.NotImplementedException();
		}
	}
}
