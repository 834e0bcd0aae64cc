using CaltaDex.UI;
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

		// システムボタンのクリック音 (the UI row of that name)
		public static void ButtonClick(string name)
		{
			PlaySysSE(SingletonMonoBehaviour<DataBaseHolder>.Instance.GetUigis(name).uigissndclickfileName);
		}

		// システムボタンの選択音 (the UI row of that name)
		public static void NormalButtonSelect(string name)
		{
			PlaySysSE(SingletonMonoBehaviour<DataBaseHolder>.Instance.GetUigis(name).uigissndcursorfilename);
		}

		private static void PlaySysSE(string fileName)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(fileName);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE();
		}
	}
}
