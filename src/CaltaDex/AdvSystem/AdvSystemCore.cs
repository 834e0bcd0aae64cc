using CaltaDex.System;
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
		public Camera mainCamera { get; } = new GameObject("MainCamera").AddComponent<Camera>();

		// シナリオファイルを読み込み (from a save slot when no file but a save type and number are
		// given: that save's file from its saved line); the AdventureSceneController runs it from its
		// first update.
		public void LoadScenarioFile(string fileName, string label, string saveType = "", int saveNumber = -1, bool flag = false)
		{
			PackSaveData data;
			if (fileName.Length == 0 && saveType.Length > 0 && new DataEncrypt().ReadAndDecript(SaveUtility.RenameSaveFileName(saveType, saveNumber.ToString()), out data))
			{
				ScriptParser.Load(data.scenarioFileName, string.Empty);
				ScriptParser.nowCurrentNum = data.scenarioCurrentNum;
				return;
			}
			ScriptParser.Load(fileName, label);
		}

		// メインカメラの表示切替
		public void SetMainCameraActive(bool active)
		{
			mainCamera.gameObject.SetActive(active);
		}

		// セーブデータからコマンドの状態を復元: the file, its current line and the current text
		public void ResetCommndClassList(PackSaveData data)
		{
			ScriptParser.Load(data.scenarioFileName, string.Empty);
			ScriptParser.nowCurrentNum = data.scenarioCurrentNum;
			GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue.SetTextCurrent(data.textCurrent);
		}
	}
}
