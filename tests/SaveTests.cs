/*
 * Checks saving and loading end to end: writing slot files from the map or an adventure, reading
 * them back from the title's load screen, Continue, quick save and quick load, and reading a file
 * directly through DataEncrypt. SlotFile gives the path of a numbered "Save" slot. Restart starts
 * a fresh game on the title while keeping the same persistentDataPath, so files written before the
 * restart are still found. The tests compare screen dumps and MapListManager state before and
 * after each round trip.
 */
using System;
using System.IO;
using System.Linq;
using CaltaDex;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using Labyrinth;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Save files, the save/load screen, quick save and load, Continue.
	public class SaveTests
	{
		private static MapListManager Map { get { return MapListManager.Instance; } }

		private static string SlotFile(int number)
		{
			// The file path of numbered slot number under the "Save" prefix.
			return SaveUtility.RenameSaveFileName("Save", number.ToString());
		}

		// The title's debug map (key Z), then the spring drunk: HP 110 -> 120, food 15 -> 14, room 3.
		private static void OpenMapAndDrink(bool drink = true)
		{
			TestGame.Run("key Z", "wait 1");
			if (drink) TestGame.Run("click Room803/map_room", "click map_event_sel1", "click notice_close", "wait 2");
		}

		// Quit and start again with the same save folder: a fresh game on the title.
		private static void Restart()
		{
			// The folder is put back after Boot, so the new game reads the files the old one
			// wrote.
			string data = Application.persistentDataPath;
			TestGame.Boot(true);
			Application.persistentDataPath = data;
			SceneManager.Instance.SetScene(new TitleSceneController());
		}

		private static string Scenes()
		{
			// The open scene names, bottom to top, joined by commas, for example
			// "MapSceneController, PopupMenuSceneController".
			return string.Join(", ", SceneManager.Instance.OpenScenes.Select(x => x.GetType().Name));
		}

		[Fact]
		public void ASaveOnTheMapLoadsFromTheTitlesLoadScreenIntoTheSameMap()
		{
			TestGame.Boot(true);
			OpenMapAndDrink();
			// Saves into slot 1 from the map after the spring, then closes the save screen.
			TestGame.Run("click map_btn_save", "click FilePanel1", "click SaveLoadSceneController/CloseButton", "wait 1");
			string saved = TestGame.Run("show");
			Restart();
			Assert.Equal(0, Map.s_playerState.GetNowRoomId);
			Assert.Contains("FilePanel1/Text  \"MODE：HARD/階層：地下8階", TestGame.Run("click title_btn_load", "show"));
			// Loading slot 1 from the title gives a screen dump identical to the one taken at save
			// time, with room 3 and HP 120 restored.
			Assert.Equal(saved, TestGame.Run("click FilePanel1", "wait 1", "show"));
			Assert.Equal(3, Map.s_playerState.GetNowRoomId);
			Assert.Equal(120, Map.s_playerState.GetNowHp);
		}

		[Fact]
		public void ContinueRestoresTheNewestSaveAndPermanentVariablesAreKept()
		{
			TestGame.Boot(true);
			OpenMapAndDrink(false);
			GlobalManager.Instance.GetAllPermans()["$perm_test"] = "1";
			// Slot 1 is saved before the spring (HP 110) and slot 2 after it. Slot 1's write time
			// is then pushed a minute ahead, so Continue should pick slot 1 as the newest and show
			// HP 110.
			AdvSystemUtility.GetInstance().SaveGame("Save", 1);
			OpenMapAndDrink();
			AdvSystemUtility.GetInstance().SaveGame("Save", 2);
			File.SetLastWriteTime(SlotFile(1), DateTime.Now.AddMinutes(1));
			Restart();
			Assert.Equal("1", GlobalManager.Instance.GetAllPermans()["$perm_test"]);
			string screen = TestGame.Run("click title_btn_restart", "wait 1", "show");
			Assert.Equal("MapSceneController", Scenes());
			Assert.Contains("info_hp_now  \"110\"", screen);
			Assert.Contains("info_difficulty  \"HARD\"", screen);
			Assert.Equal(8, Map.s_date.GetNowFloorId);
		}

		[Fact]
		public void QuickLoadRestoresTheQuickSaveOrGivesANoticeWhenThereIsNone()
		{
			TestGame.Boot(true);
			OpenMapAndDrink(false);
			// With no quick save yet, quick load only shows a notice and leaves
			// isSceneFromQuickLoad false.
			Assert.Contains("notice_message  \"クイックセーブがありません\"", TestGame.Run("click map_btn_qload", "show"));
			Assert.False(StatusManager.isSceneFromQuickLoad);
			Assert.Contains("notice_message  \"クイックセーブしました\"", TestGame.Run("click notice_close", "click map_btn_qsave", "show"));
			TestGame.Run("click notice_close", "click Room803/map_room", "click map_event_sel1", "click notice_close");
			Assert.Equal(120, Map.s_playerState.GetNowHp);
			// The quick save was taken at HP 110, before the spring. Loading it undoes the heal
			// and makes the spring room clickable again.
			string screen = TestGame.Run("click map_btn_qload", "wait 1", "show");
			Assert.Equal("MapSceneController", Scenes());
			Assert.Equal(110, Map.s_playerState.GetNowHp);
			Assert.Contains("Room803/map_room  [icon/map_icon_spring]  (button)", screen);
		}

		[Fact]
		public void ThePopupMenuClosesThenRunsTheChosenFunction()
		{
			TestGame.Boot(true);
			OpenMapAndDrink(false);
			TestGame.Run("click map_btn_menu");
			Assert.Equal("MapSceneController, PopupMenuSceneController", Scenes());
			// Choosing quick save from the popup closes the menu, leaving only the map, and writes
			// QuickSave slot 0.
			Assert.Contains("notice_message  \"クイックセーブしました\"", TestGame.Run("click menu_qsave", "show"));
			Assert.Equal("MapSceneController", Scenes());
			Assert.True(File.Exists(SaveUtility.RenameSaveFileName("QuickSave", "0")));
		}

		[Fact]
		public void AnAdventureSaveResumesAtItsLine()
		{
			TestGame.Boot();
			TestGame.Run("click title_btn_start", "wait 1", "click MessageWindow");
			// The save taken in the adventure shows the current message line on its panel. After
			// two more clicks and a restart, Continue resumes at that saved line, and the next
			// click shows the following line.
			AdvSystemUtility.GetInstance().SaveButton_Click();
			Assert.Contains("FilePanel1/Text  \"奥から冷たい風が吹いてくる。\"", TestGame.Run("click FilePanel1", "show"));
			TestGame.Run("click SaveLoadSceneController/CloseButton", "click MessageWindow", "click MessageWindow");
			Restart();
			string screen = TestGame.Run("click title_btn_restart", "wait 1", "show");
			Assert.Equal("AdventureSceneController", Scenes());
			Assert.Contains("MessageWindow/Text  \"奥から冷たい風が吹いてくる。\"", screen);
			Assert.Contains("MessageWindow/Text  \"覚悟を決めて、一歩を踏み出した。\"", TestGame.Run("click MessageWindow", "show"));
		}

		[Fact]
		public void ASaveReadsBackWithPrivateStateAndAnUnreadableFileReadsFalse()
		{
			TestGame.Boot();
			MapListManager.Instance.s_date.SetGameDiffculty(2);
			// Difficulty 2 is saved and then changed in memory to 0, so reading 2 back shows that
			// the value comes from the file.
			AdvSystemUtility.GetInstance().SaveGame("Save", 1);
			MapListManager.Instance.s_date.SetGameDiffculty(0);
			PackSaveData data;
			Assert.True(new DataEncrypt().ReadAndDecript(SlotFile(1), out data));
			Assert.Equal(2, data.saveListManager.mapSaveList.s_date.GetGameDiffculty);
			// The raw file text does not contain the field name s_date.
			Assert.DoesNotContain("s_date", File.ReadAllText(SlotFile(1)));
			byte[] bytes = File.ReadAllBytes(SlotFile(1));
			// Flipping one bit of the last byte, writing an empty file, and leaving slot 4
			// unwritten each make ReadAndDecript return false with data set to null.
			bytes[bytes.Length - 1] ^= 1;
			File.WriteAllBytes(SlotFile(2), bytes);
			File.WriteAllText(SlotFile(3), "");
			foreach (int number in new[] { 2, 3, 4 })
			{
				Assert.False(new DataEncrypt().ReadAndDecript(SlotFile(number), out data));
				Assert.Null(data);
			}
		}

		[Fact]
		public void TheLoadScreenOffersOnlyUsedSlots()
		{
			TestGame.Boot();
			// Only slot 2 has been written, so panel 1 is off and panel 2 shows the file's write
			// time in yyyy/MM/dd HH:mm form.
			AdvSystemUtility.GetInstance().SaveGame("Save", 2);
			Assert.True(File.Exists(SlotFile(2)));
			string screen = TestGame.Run("click title_btn_load", "show");
			Assert.Contains("Title  \"Load\"", screen);
			Assert.Contains("FilePanel1  (button, off)", screen);
			Assert.Contains("FilePanel2  (button)", screen);
			Assert.Contains("FilePanel2/Date  \"" + File.GetLastWriteTime(SlotFile(2)).ToString("yyyy/MM/dd HH:mm") + "\"", screen);
			// Clicking the off panel 1 changes nothing: the save/load scene stays open over the
			// title. Carriage returns are removed so the line-end match works on any platform.
			screen = TestGame.Run("click FilePanel1", "show");
			Assert.Contains("scenes: TitleSceneController, SaveLoadSceneController\n", screen.Replace("\r", ""));
			screen = TestGame.Run("click SaveLoadSceneController/CloseButton", "show");
			Assert.Contains("scenes: TitleSceneController\n", screen.Replace("\r", ""));
		}
	}
}
