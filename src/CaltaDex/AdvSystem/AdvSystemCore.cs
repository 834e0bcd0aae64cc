using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// The adventure system: loads and runs scenarios.
	/// </summary>
	public class AdvSystemCore
	{
		// スクリプト解析
		public ScriptParser ScriptParser { get; } = new ScriptParser();

		// メインカメラ (set up at boot)
		public Camera mainCamera { get; private set; } = new GameObject("MainCamera").AddComponent<Camera>();

		// シナリオファイルを読み込み (from a save when saveType and saveNumber are given)
		public void LoadScenarioFile(string fileName, string label, string saveType = "", int saveNumber = -1, bool flag = false)
		{
			throw new global::System.NotImplementedException();
		}

		// メインカメラの表示切替
		public void SetMainCameraActive(bool active)
		{
			mainCamera.gameObject.SetActive(active);
		}

		// セーブデータからコマンドの状態を復元
		public void ResetCommndClassList(PackSaveData data)
		{
			throw new global::System.NotImplementedException();
		}
	}
}
