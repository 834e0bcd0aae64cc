using System.IO;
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
		private static string SlotFile(int number)
		{
			return SaveUtility.RenameSaveFileName("Save", number.ToString());
		}

		[Fact]
		public void ASaveReadsBackWithPrivateStateAndAnUnreadableFileReadsFalse()
		{
			TestGame.Boot();
			MapListManager.Instance.s_date.SetGameDiffculty(2);
			AdvSystemUtility.GetInstance().SaveGame("Save", 1);
			MapListManager.Instance.s_date.SetGameDiffculty(0);
			PackSaveData data;
			Assert.True(new DataEncrypt().ReadAndDecript(SlotFile(1), out data));
			Assert.Equal(2, data.saveListManager.mapSaveList.s_date.GetGameDiffculty);
			Assert.DoesNotContain("s_date", File.ReadAllText(SlotFile(1)));
			byte[] bytes = File.ReadAllBytes(SlotFile(1));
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
		public void SlotFilesAreNumberedAndTheLoadScreenIgnoresEmptySlots()
		{
			TestGame.Boot();
			Assert.Equal(Path.Combine(Application.persistentDataPath, "SaveData", "Save012.dat"), SaveUtility.RenameSaveFileName("Save", "12"));
			AdvSystemUtility.GetInstance().SaveGame("Save", 2);
			Assert.True(File.Exists(SlotFile(2)));
			string screen = TestGame.Run("click title_btn_load", "show");
			Assert.Contains("Title  \"Load\"", screen);
			Assert.Contains("FilePanel1  (button, off)", screen);
			Assert.Contains("FilePanel2  (button)", screen);
			Assert.Contains("FilePanel2/Date  \"" + File.GetLastWriteTime(SlotFile(2)).ToString("yyyy/MM/dd HH:mm") + "\"", screen);
			screen = TestGame.Run("click FilePanel1", "show");
			Assert.Contains("scenes: TitleSceneController, SaveLoadSceneController\n", screen.Replace("\r", ""));
			screen = TestGame.Run("click SaveLoadSceneController/CloseButton", "show");
			Assert.Contains("scenes: TitleSceneController\n", screen.Replace("\r", ""));
		}
	}
}
