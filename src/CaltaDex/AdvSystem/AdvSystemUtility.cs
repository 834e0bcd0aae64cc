/*
 * Turns the system buttons into actions: the save, load, config and popup menu screens open over
 * the current scene through SceneManager.AddScene, and quick save and quick load use one fixed
 * slot. SaveGame packs the variables, the map list, the bottom scene's name, the scenario position
 * and the current text into an encrypted slot file, and writes the permanent variables to their
 * own file. LoadGame reads a slot back, restores the same state and switches to the adventure or
 * map scene. Every caller shares one instance from GetInstance.
 */
using System.IO;
using System.Text.Json;
using CaltaDex.System;
using Labyrinth;
using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// The system buttons' actions (save, load, config, quick save and load, popup menu), and the
	/// writing and restoring of a save that they share.
	/// </summary>
	public class AdvSystemUtility
	{
		// セーブ種別 (TitleController's names) とクイックセーブの番号
		public const string SaveType = "Save";
		public const string QuickSaveType = "QuickSave";
		public const int QuickSaveNumber = 0;

		/// <summary>
		/// Created on the first GetInstance call and shared after that.
		/// </summary>
		private static AdvSystemUtility instance;

		public static AdvSystemUtility GetInstance()
		{
			return instance ??= new AdvSystemUtility();
		}

		// セーブ画面を開く
		public void SaveButton_Click()
		{
			OpenSaveLoad(SceneManager.TabType.Save);
		}

		// ロード画面を開く
		public void LoadButton_Click()
		{
			OpenSaveLoad(SceneManager.TabType.Load);
		}

		private void OpenSaveLoad(SceneManager.TabType tab)
		{
			// SceneType must be set before AddScene, because AddScene calls the new scene's
			// Initialize, and that is where the save/load screen reads which tab to show.
			SingletonMonoBehaviour<SceneManager>.Instance.SceneType = tab;
			SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new SaveLoadSceneController());
		}

		// 設定画面を開く
		public void ConfigButton_Click()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new ConfigSceneController());
		}

		// クイックセーブ
		public void QuickSaveButton_Click()
		{
			SaveGame(QuickSaveType, QuickSaveNumber);
			DialogManager_Labyrinth.Instance.NoticeCreateNoTaskName("クイックセーブしました", null, "クイックセーブ");
		}

		// クイックロード (no quick save: a notice)
		public void QuickLoadButton_Click()
		{
			// The flag is set before LoadGame so that the scenes LoadGame opens can see it. It is
			// cleared again when there is no quick save to load.
			StatusManager.isSceneFromQuickLoad = true;
			if (!LoadGame(QuickSaveType, QuickSaveNumber))
			{
				StatusManager.isSceneFromQuickLoad = false;
				DialogManager_Labyrinth.Instance.NoticeCreateNoTaskName("クイックセーブがありません", null, "クイックロード");
			}
		}

		// ポップアップメニューを作成
		public void CreatePopupmenu(Vector3 pos)
		{
			SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new PopupMenuSceneController(pos));
		}

		// セーブ: 変数、マップリスト、シーン、シナリオの位置と現在のテキストを書き込み、永続変数も書き込む
		public void SaveGame(string type, int number)
		{
			GlobalManager variables = SingletonMonoBehaviour<GlobalManager>.Instance;
			PackSaveData data = new PackSaveData();
			data.saveVariableData = new SaveVariableData { saveIngames = variables.GetAllIngames(), saveLocalVariable = variables.GetAllLocals() };
			// OpenScenes[0] is the bottom scene, since the list's last entry is the front one.
			// With a popup or save screen open on top, the name saved is that of the scene beneath
			// it.
			data.saveListManager = new SaveListManager { mapSaveList = MapListManager.Instance, sceneName = SingletonMonoBehaviour<SceneManager>.Instance.OpenScenes[0].GetType().Name };
			data.scenarioFileName = GameManager.Instance.AdvSystemCore.ScriptParser.fileName;
			data.scenarioCurrentNum = GameManager.Instance.AdvSystemCore.ScriptParser.nowCurrentNum;
			data.textCurrent = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue.TextCurrent;
			// The slot's file name is built from the type and number, for example ("Save", 3)
			// becomes RenameSaveFileName("Save", "3").
			new DataEncrypt().EncryptAndWrite(SaveUtility.RenameSaveFileName(type, number.ToString()), data);
			// The permanent variables go to a separate file on every save, whatever the slot.
			File.WriteAllText(Path.Combine(SaveUtility.SaveDataPath, GlobalManager.PermansFileName), JsonSerializer.Serialize(variables.GetAllPermans()));
		}

		// ロード: TitleController.LoadContinue と同じ復元をしてセーブしたシーンを開く (false: no readable save)
		public bool LoadGame(string type, int number)
		{
			PackSaveData data;
			// If the slot cannot be read and decrypted, nothing is restored and the caller gets
			// false.
			if (!new DataEncrypt().ReadAndDecript(SaveUtility.RenameSaveFileName(type, number.ToString()), out data))
			{
				return false;
			}
			SingletonMonoBehaviour<GlobalManager>.Instance.ResetAllVariable(data.saveVariableData.saveIngames, data.saveVariableData.saveLocalVariable);
			// Restores the scenario file, the current line and the current text before any scene
			// changes.
			GameManager.Instance.AdvSystemCore.ResetCommndClassList(data);
			MapListManager.Instance.SetSaveList(data.saveListManager.mapSaveList);
			if (data.saveListManager.IsAdventure())
			{
				StatusManager.isSceneFromLoad = true;
				StatusManager.isShowMessageWindow = true;
				StatusManager.isSceneFromGame = false;
				// isSceneFromLoad, set above, makes the adventure scene show the saved text and
				// wait for a click, instead of running the saved line.
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
				// An empty file name plus the slot makes LoadScenarioFile read the saved file and
				// line from the save once more. The adventure scene starts running only on a later
				// update.
				GameManager.Instance.AdvSystemCore.LoadScenarioFile(string.Empty, string.Empty, type, number, false);
			}
			else if (data.saveListManager.IsMap())
			{
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new MapSceneController(), SceneManager.FadeType.Black);
			}
			// Also returns true when the saved scene is neither adventure nor map; the variables
			// are then restored but the scene stays.
			return true;
		}
	}
}
