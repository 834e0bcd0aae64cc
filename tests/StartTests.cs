/*
 * Checks the start of the game: booting to the title with its images, buttons and music, the
 * sounds the buttons play, the config, gallery and exit dialogs, and Continue when there is no
 * save. PlayingSysSe reports which system sound effect is playing after an action. The tests drive
 * TestGame and Host.Program with text commands and match the screen dump, sometimes with regular
 * expressions.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CaltaDex;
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
			// Takes the last child AudioSource that is playing a clip under Sound/SE/.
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
			// The title has 11 images, and all 9 title buttons are interactive.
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
			// The button sounds also follow a button name passed in directly: click plays
			// sys_click and select plays sys_cursor.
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
			// Closing the config returns to the title alone, and the title music is still playing.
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
		}

		[Fact]
		public void ExitAsksThenCancelKeepsTheTitleAndOkQuits()
		{
			TestGame.Boot();
			// Program.Run returns true while the game goes on and false once OK on the exit dialog
			// has requested a quit.
			Assert.True(Host.Program.Run("click title_btn_exit", TextWriter.Null));
			Assert.Contains("ConfirmDialog/dialog_message  \"ゲームを終了しますか？\"", TestGame.Run("show"));
			string screen = TestGame.Run("click dialog_cancel", "show");
			Assert.DoesNotContain("ConfirmDialog", screen);
			Assert.Contains("title_btn_exit", screen);
			Assert.False(Application.quitRequested);
			TestGame.Run("click title_btn_exit");
			Assert.False(Host.Program.Run("click dialog_ok", TextWriter.Null));
			Assert.True(Application.quitRequested);
		}

		[Fact]
		public void ContinueWithoutASaveStartsANewGame()
		{
			TestGame.Boot();
			GlobalManager.Instance.UpdateIngame("$count_bonus_clear", "2");
			TestGame.Run("click title_btn_restart");
			// Continue without a save starts a new game, which sets the in-game variable back from
			// "2" to "0".
			Assert.Equal("0", GlobalManager.Instance.GetAllIngames()["$count_bonus_clear"]);
		}



	}
}
