using System.IO;
using System.Linq;
using CaltaDex;
using CaltaDex.AdvSystem;
using Labyrinth;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The scenario runner as the game opens it: LoadScenarioFile, then the adventure scene.
	public class AdventureTests
	{
		private static SceneManager Boot(bool debug = false)
		{
			TestGame.Boot(debug);
			return SceneManager.Instance;
		}

		private static void Open(string file, string label = "")
		{
			GameManager.Instance.AdvSystemCore.LoadScenarioFile(file, label);
			SceneManager.Instance.SetScene(new AdventureSceneController());
		}

		private static string Current() { return GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue.TextCurrent; }

		private static SceneBase Top() { return SceneManager.Instance.OpenScenes.Last(); }

		private static MapList.S_PlayerState Player()
		{
			MapListManager.Instance.s_playerState.Init();
			return MapListManager.Instance.s_playerState;
		}

		[Fact]
		public void NewGameShowsTheOpeningOneClickAtATimeThenSetsTheGameAndOpensTheMap()
		{
			Boot();
			MapList.S_PlayerState player = Player();
			MapListManager.Instance.s_date.SetGameDiffculty(2);
			Open("start.snr");
			TestGame.Run("wait 0.1");
			Assert.Equal("石造りの迷宮の入口に立っている。", Current());
			TestGame.Run("wait 0.1", "click MessageWindow");
			Assert.Contains("MessageWindow/Text  \"奥から冷たい風が吹いてくる。\"", TestGame.Run("show"));
			TestGame.Run("click MessageWindow", "click MessageWindow", "wait 0.1");
			Assert.Equal(0, MapListManager.Instance.s_date.GetGameDiffculty);
			Assert.Equal(new[] { 20, 20, 12, 5, 5, 1, 25, 20, 12, 3, 5, 5 }, new[] { player.GetMaxHp, player.GetNowHp, player.GetMaxAp, player.GetNowAp,
				player.GetStartAp, player.scriptearnperturnAp, player.GetMaxFood, player.GetNowFood, player.GetAtk, player.GetDef, player.GetCri, player.GetAvo });
			Assert.Equal(1, MapListManager.Instance.s_date.GetNowFloorId);
			Assert.IsType<MapSceneController>(Top());
		}

		[Fact]
		public void MapEventScenarioFoundByItsLabelPlaysAndReturnsToTheMap()
		{
			Boot();
			MapList.S_PlayerState player = Player();
			StatusManager.isSceneFromGame = true;
			Open(Path.GetFileName(GlobalManager.Instance.returnGlobalLabel("event_1")));
			TestGame.Run("wait 0.1", "click MessageWindow");
			Assert.Equal(new[] { 13, 2 }, new[] { player.GetNowFood, player.GetChaosGauge });
			Assert.IsType<MapSceneController>(Top());
		}

		[Fact]
		public void ChaosAtItsMaximumEndsTheRunAndPlaysTheBadRouteBackToTheMap()
		{
			Boot();
			MapList.S_PlayerState player = Player();
			player.SetChaosGaugeUpData(29);
			StatusManager.isSceneFromGame = true;
			Open("event_1.snr");
			SceneBase eventScene = Top();
			TestGame.Run("wait 0.1", "click MessageWindow", "wait 0.1");
			Assert.NotSame(eventScene, Top());
			Assert.Equal("混沌が体を満たしていく……。", Current());
			TestGame.Run("click MessageWindow", "click MessageWindow");
			Assert.Equal(0, player.GetChaosGauge);
			Assert.IsType<MapSceneController>(Top());
		}

		[Fact]
		public void EndOfAScenarioOpenedFromTheTitleGoesBackToTheTitle()
		{
			Boot();
			StatusManager.isSceneFromGame = false;
			Open(Path.GetFileName(GlobalManager.Instance.returnGlobalLabel("エクストラ")));
			TestGame.Run("wait 0.1", "click MessageWindow");
			Assert.Equal("遊んでくれてありがとう。", Current());
			TestGame.Run("click MessageWindow");
			Assert.IsType<TitleSceneController>(Top());
		}

		[Fact]
		public void RunStartsAtTheLabelAndAMissingLabelPlaysNothing()
		{
			string path = Path.Combine(Resources.RootPath, "scenario", "test_rules.snr");
			File.WriteAllText(path, "one\n:second\n\ntwo\n");
			try
			{
				Boot();
				StatusManager.isSceneFromGame = false;
				Open("test_rules.snr", "second");
				TestGame.Run("wait 0.1");
				Assert.Equal("two", Current());
				Assert.Equal(3, GameManager.Instance.AdvSystemCore.ScriptParser.nowCurrentNum);
				Assert.Equal("", GlobalManager.Instance.returnGlobalLabel("no_such_label"));
				Open(Path.GetFileName(""));
				TestGame.Run("wait 0.1");
				Assert.IsType<TitleSceneController>(Top());
			}
			finally
			{
				File.Delete(path);
			}
		}


		[Fact]
		public void DebugScreenRunsAChosenScenarioComesBackAtItsBattleAndClosesToTheTitle()
		{
			Boot(debug: true).AddScene(new DebugScreenSceneController());
			Assert.Contains("DebugScreenSceneController/List/start.snr  (button)", TestGame.Run("show"));
			TestGame.Run("click event_2.snr", "wait 0.1");
			Assert.True(StatusManager.isDebugScriptJump);
			Assert.Equal("魔物が道をふさいでいる！", Current());
			TestGame.Run("click MessageWindow");
			Assert.IsType<DebugScreenSceneController>(Top());
			Assert.Equal(0, GameManager.Instance.AdvSystemCore.ScriptParser.nowCurrentNum);
			TestGame.Run("click BackToTitle");
			Assert.False(StatusManager.isDebugScriptJump);
			Assert.IsType<TitleSceneController>(Top());
		}
	}
}
