using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CaltaDex;
using CaltaDex.System;
using CaltaDex.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The boot, the title's buttons, the game variables and the save folder.
	public class StartTests
	{
		// The system sound playing now ("": none).
		private static string PlayingSysSe()
		{
			AudioSource playing = AudioManager.Instance.GetComponentsInChildren<AudioSource>().LastOrDefault(x => x.isPlaying && x.clip.name.StartsWith("Sound/SE/"));
			return playing == null ? "" : playing.clip.name;
		}

		[Fact]
		public void BootShowsTheTitleWithItsImagesButtonsAndBgm()
		{
			TestGame.Boot();
			string screen = TestGame.Run("show");
			Assert.StartsWith("scenes: TitleSceneController\n", screen.Replace("\r", ""));
			Assert.Contains("ImageObject/BackGround  [title/title_main_bg]", screen);
			Assert.Contains("ImageObject/Ruler  [title/title_main_image2]", screen);
			Assert.Contains("ImageObject/title_main_image10  [title/title_main_image10]", screen);
			Assert.Equal(11, Regex.Matches(screen, @"ImageObject/\w+  \[title/").Count);
			Assert.Equal(9, Regex.Matches(screen, @"ButtonObject/title_btn_\w+  \[title/title_btn_\w+\]  \(button\)").Count);
			Assert.Contains("bgm: Sound/BGM/title", screen);
		}

		[Fact]
		public void ButtonsPlayTheirRowsCursorAndClickSounds()
		{
			TestGame.Boot();
			TestGame.Run("enter title_btn_exit");
			Assert.Equal("Sound/SE/sys_cursor", PlayingSysSe());
			SystemUtility_Game.ButtonClick("map_btn_save");
			Assert.Equal("Sound/SE/sys_click", PlayingSysSe());
			SystemUtility_Game.NormalButtonSelect("map_btn_save");
			Assert.Equal("Sound/SE/sys_cursor", PlayingSysSe());
		}

		[Fact]
		public void ConfigOpensOverTheTitleAndClosesBack()
		{
			TestGame.Boot();
			Assert.Contains("scenes: TitleSceneController, ConfigSceneController", TestGame.Run("click title_btn_config", "show"));
			string screen = TestGame.Run("click CloseButton", "show");
			Assert.Contains("scenes: TitleSceneController\n", screen.Replace("\r", ""));
			Assert.DoesNotContain("ConfigSceneController", screen);
			Assert.Contains("bgm: Sound/BGM/title", screen);
		}

		[Fact]
		public void GalleryShowsTheTabOfItsButton()
		{
			TestGame.Boot();
			string screen = TestGame.Run("click title_btn_music", "show");
			Assert.Contains("CGSceneMusicGallerySceneController/Music", screen);
			Assert.DoesNotContain("CGSceneMusicGallerySceneController/Visual", screen);
			Assert.DoesNotContain("CGSceneMusicGallerySceneController/Event", screen);
			screen = TestGame.Run("click CloseButton", "click title_btn_visual", "show");
			Assert.Contains("scenes: TitleSceneController, CGSceneMusicGallerySceneController\n", screen.Replace("\r", ""));
			Assert.Contains("CGSceneMusicGallerySceneController/Visual", screen);
			Assert.DoesNotContain("CGSceneMusicGallerySceneController/Music", screen);
		}

		[Fact]
		public void ExitQuits()
		{
			TestGame.Boot();
			Assert.False(Host.Program.Run("click title_btn_exit", TextWriter.Null));
			Assert.True(Application.quitRequested);
		}

		[Fact]
		public void ContinueStartsANewGameOnlyWhenNoSaveIsThere()
		{
			TestGame.Boot();
			GlobalManager.Instance.UpdateIngame("$count_bonus_clear", "2");
			string save = Path.Combine(SaveUtility.SaveDataPath, "Save001.dat");
			File.WriteAllText(save, "");
			TestGame.Run("click title_btn_restart");
			Assert.Equal("2", GlobalManager.Instance.GetAllIngames()["$count_bonus_clear"]);
			File.Delete(save);
			TestGame.Run("click title_btn_restart");
			Assert.Equal("0", GlobalManager.Instance.GetAllIngames()["$count_bonus_clear"]);
		}

		[Fact]
		public void ClearAllVariableResetsAndResetAllVariablePutsBack()
		{
			TestGame.Boot();
			GlobalManager variables = GlobalManager.Instance;
			Assert.Equal("0", variables.GetAllIngames()["$count_bonus_clear"]);
			variables.UpdateIngame("$count_bonus_clear", "2");
			Assert.Equal("2", variables.GetAllIngames()["$count_bonus_clear"]);
			variables.ClearAllVariable();
			Assert.Equal("0", variables.GetAllIngames()["$count_bonus_clear"]);
			var saved = new Dictionary<string, string> { { "$count_bonus_clear", "5" }, { "$count_h_clear", "1" }, { "$have_item17", "1" } };
			variables.ResetAllVariable(saved, new Dictionary<string, string>());
			Assert.Equal(saved, variables.GetAllIngames());
			variables.UpdateIngame("$have_item17", "0");
			Assert.Equal("1", saved["$have_item17"]);
		}

		[Fact]
		public void PermanentVariablesComeFromTheSaveFolderWhenThere()
		{
			TestGame.Boot();
			GlobalManager variables = GlobalManager.Instance;
			Dictionary<string, string> before = new Dictionary<string, string>(variables.GetAllPermans());
			variables.ReadSavePermansFile();
			Assert.Equal(before, variables.GetAllPermans());
			File.WriteAllText(Path.Combine(SaveUtility.SaveDataPath, GlobalManager.PermansFileName), "{\"$perm_test\": \"1\"}");
			variables.ReadSavePermansFile();
			Assert.Equal("1", variables.GetAllPermans()["$perm_test"]);
		}

		[Fact]
		public void SaveFilesLieInTheSaveFolderWithThreeDigitNumbers()
		{
			TestGame.Boot();
			string folder = SaveUtility.SaveDataPath;
			Assert.True(Directory.Exists(folder));
			Assert.StartsWith(Application.persistentDataPath, folder);
			Assert.Equal(Path.Combine(folder, "Save012.dat"), SaveUtility.RenameSaveFileName("Save", "12"));
			Assert.Equal(Path.Combine(folder, "QuickSave001.dat"), SaveUtility.RenameSaveFileName("QuickSave", "1"));
		}
	}
}
