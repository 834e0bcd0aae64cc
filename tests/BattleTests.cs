using System;
using System.Linq;
using CaltaDex;
using CaltaDex.AdvSystem;
using Labyrinth;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The battle: a fight to victory or defeat, the skill-get screen, and the rules the turns rest on.
	public class BattleTests
	{
		private static MapListManager Map { get { return MapListManager.Instance; } }
		private static MapList.S_EnemyData Enemy { get { return MapListManager.Instance.s_enemyData; } }
		private static MapList.S_PlayerState Player { get { return MapListManager.Instance.s_playerState; } }
		private static BattleController Battle { get { return GameObject.Find("BattleSceneController").GetComponent<BattleController>(); } }
		private static string Top { get { return SceneManager.Instance.OpenScenes[SceneManager.Instance.OpenScenes.Count - 1].GetType().Name; } }

		private static Skill SkillRow(int id)
		{
			return DataBaseHolder_Game.Instance.GetSkill().Find(x => x.id == id);
		}

		// The title's debug battle (key C: enemy 90), reopened after tweak when given; returns the
		// screen once the player's turn has begun.
		private static string OpenBattle(Action tweak = null)
		{
			TestGame.Boot(true);
			TestGame.Run("key C");
			if (tweak != null)
			{
				tweak();
				SceneManager.Instance.SetScene(new BattleSceneController());
			}
			return TestGame.Run("wait 1.5", "show");
		}

		// One turn: the skill slots clicked in order, the decision, then the enemy's turn, up to the
		// next command phase (the panel hidden) or the end of the battle.
		private static string Turn(params int[] slots)
		{
			foreach (int slot in slots) TestGame.Run("click info_skill_" + slot);
			TestGame.Run("click battle_btn_decision", "wait 1");
			for (int i = 0; i < 60 && GameObject.Find("BattleCanvas/Panel") != null && !Ended; i++) TestGame.Run("wait 0.25");
			return TestGame.Run("show");
		}

		private static bool Ended
		{
			get { return GameObject.Find("PlayerVictoryBanner(Clone)") != null || GameObject.Find("PlayerLoseBanner(Clone)") != null; }
		}

		[Fact]
		public void TheDebugBattleIsFoughtToVictory()
		{
			string screen = OpenBattle();
			Assert.Contains("battle_enemy_name_text  \"訓練用スライム\"", screen);
			Assert.Contains("battle_enemy_image  [battle/enemy_90]", screen);
			Assert.Contains("battle_Ehp_now  \"60\"", screen);
			Assert.Contains("battle_Eatk  \"8\"", screen);
			Assert.Contains("battle_Edef  \"2\"", screen);
			Assert.Contains("battle_Eaction_now_text  \"体当たり\"", screen);
			Assert.Contains("battle_Eaction_next_text  \"雄叫び\"", screen);
			Assert.Contains("info_hp_now  \"100\"", screen);
			Assert.Contains("info_ap_now  \"4\"", screen);
			Assert.Contains("info_food_now  \"0\"", screen);
			Assert.Contains("info_skill_2  [icon/icon_skill_71]  (button)", screen);
			Assert.Contains("info_item_1  [icon/icon_item_01]", screen);
			Assert.Contains("battle_turn  \"1\"", screen);
			// 毒の刃 10 and 攻撃 8, the enemy's 体当たり 6, then 12 of poison at the turn end
			screen = Turn(2, 1);
			Assert.Contains("battle_Ehp_now  \"30\"", screen);
			Assert.Contains("battle_Eicon_poison", screen);
			Assert.Contains("info_hp_now  \"94\"", screen);
			Assert.Contains("battle_turn  \"2\"", screen);
			for (int i = 0; i < 5 && !Ended; i++) Turn(1);
			Assert.NotNull(GameObject.Find("PlayerVictoryBanner(Clone)"));
			TestGame.Run("wait 1.5", "mouse");
			Assert.Equal("SkillGetScrrenSceneController", Top);
		}

		[Fact]
		public void ALostBattleEndsOnTheTitleAfterTheGameOverOrGoesToTheEnemysLoseLabel()
		{
			OpenBattle(() => Player.SetNowHp(5));
			Turn();
			Assert.NotNull(GameObject.Find("PlayerLoseBanner(Clone)"));
			string screen = TestGame.Run("wait 1.5", "mouse", "wait 0.1", "show");
			Assert.Equal("AdventureSceneController", Top);
			Assert.Contains("\"力尽きて、その場に倒れこんだ……。\"", screen);
			screen = TestGame.Run("click MessageWindow", "click MessageWindow", "wait 0.1", "show");
			Assert.Equal("TitleSceneController", Top);
			Assert.Contains("bgm: Sound/BGM/title", screen);
			OpenBattle(() => { Player.SetNowHp(5); Enemy.SetBattleEnemyId(92); });
			Turn();
			screen = TestGame.Run("wait 1.5", "mouse", "wait 0.1", "show");
			Assert.Contains("\"魔物から逃げ出した。荷物と技をひとつ失った。\"", screen);
			TestGame.Run("click MessageWindow", "wait 0.1");
			Assert.Equal("MapSceneController", Top);
		}

		[Fact]
		public void TheRewardSkillIsGivenOrReplacesTheChosenSkill()
		{
			OpenBattle(() => Enemy.SetNowHp(1));
			Turn(1);
			string screen = TestGame.Run("wait 1.5", "mouse", "show");
			Assert.Contains("skillget_icon  [icon/icon_skill_02]", screen);
			Assert.Contains("skillget_name  \"連撃\"", screen);
			Assert.Contains("skillget_text  \"敵に2回攻撃する。\"", screen);
			// the three slots are full: the dialog replaces the one picked, then the map
			screen = TestGame.Run("click skillget_btn_ok", "show");
			Assert.Contains("skill_select_new  \"連撃\"", screen);
			TestGame.Run("click skill_select_2", "wait 1");
			Assert.Equal("MapSceneController", Top);
			Assert.Equal(3, Map.s_haveSkillList.Count);
			Assert.Equal(2, Map.s_haveSkillList[2].id);
			// a free slot takes the skill at once; then the enemy's win label plays
			OpenBattle(() => { Enemy.SetBattleEnemyId(92); Enemy.SetNowHp(1); Player.SetMaxSkillSlot(4); });
			Turn(1);
			TestGame.Run("wait 1.5", "mouse", "click skillget_btn_ok");
			Assert.Equal(21, Map.s_haveSkillList[4].id);
			Assert.Equal("AdventureSceneController", Top);
			Assert.Contains("\"魔物を倒した。ガチョウを手に入れた。\"", TestGame.Run("show"));
		}

		// Player on enemy (EHpDamege): attack x skill% - defence, at least 1; a defending enemy
		// doubles its defence once; a charge multiplies one hit; ignoredef and magic (chaos).
		// Enemy on player (HpDamage): attack + buff - defence (+ defend value), at least 1 unless
		// the action ignores defence; the enemy's charge is spent on one hit.
		[Fact]
		public void DamageFollowsAttackDefenceChargeAndDefend()
		{
			OpenBattle(() => Enemy.SetMaxHp(500));
			Func<int, int> hit = id =>
			{
				int before = Enemy.GetNowHp;
				Battle.EHpDamege(SkillRow(id).damage, SkillRow(id));
				return before - Enemy.GetNowHp;
			};
			Func<int, int> hurt = id =>
			{
				int before = Player.GetNowHp;
				EnemyAction action = DataBaseHolder_Game.Instance.GetEnemyAction().Find(x => x.id == id);
				Battle.HpDamage(action.damage, action);
				return before - Player.GetNowHp;
			};
			Assert.Equal(8, hit(1));
			Enemy.SetDefend(1);
			Enemy.SetIsDefense(1);
			Assert.Equal(6, hit(1));
			Assert.Equal(0, Enemy.GetIsDefense);
			Enemy.SetDefend(0);
			Player.SetChage(200);
			Assert.Equal(18, hit(1));
			Assert.Equal(0, Player.GetChage);
			Assert.Equal(8, hit(9));
			Enemy.SetIsPoison(1);
			Assert.Equal(22, hit(71));
			Player.SetChaosGauge(20);
			Assert.Equal(18, hit(86));
			SkillRow(86).damage = 150;
			Assert.Equal(28, hit(86));
			// With attack-buff turns running the charge is spent too, and a defence debuff (stored
			// negative) lowers the defence: 10 x 2 - (2 - 2), then 10 - 0.
			Player.SetBuffAtkTurn(3);
			Player.SetChage(200);
			Enemy.SetDeBuffdef(-2);
			Assert.Equal(20, hit(1));
			Assert.Equal(10, hit(1));
			Player.SetBuffAtkTurn(0);
			Enemy.SetDeBuffdef(0);
			Enemy.SetDef(50);
			Assert.Equal(1, hit(1));

			Assert.Equal(6, hurt(1));
			Enemy.SetBuffAtk(4);
			Enemy.SetBuffDeBuffAtk();
			Enemy.SetChage(150);
			Assert.Equal(16, hurt(1));
			Assert.Equal(0, Enemy.GetChage);
			Player.SetDefend(1);
			Player.SetDefendValuePuls(20);
			Assert.Equal(1, hurt(1));
			Assert.Equal(8, hurt(12));
		}

		// A buff or debuff is a percentage of the stat, shown as the bonus until its turns run out;
		// a debuff on the enemy lands by a roll against its resistance.
		[Fact]
		public void BuffsAndDebuffsLastTheirTurns()
		{
			OpenBattle(() => { Player.SetMaxSkillSlot(4); Map.SetSkill(SkillRow(6)); });
			// 鉄壁 150% of defence 2, 弱体の呪い 30% off the enemy's attack 8 and defence 2
			string screen = Turn(3, 4);
			Assert.Contains("info_def_bonus  \"+1\"", screen);
			Assert.Contains("battle_Eatk_bonus  \"-3\"", screen);
			Assert.Contains("battle_Edef_bonus  \"-1\"", screen);
			Assert.Contains("info_hp_now  \"98\"", screen);
			// 雄叫び 150% adds 4 to the -3
			Assert.Contains("battle_Eatk_bonus  \"+1\"", Turn());
			screen = Turn();
			Assert.Contains("info_def_bonus  \"+0\"", screen);
			Assert.Contains("battle_Eatk_bonus  \"+4\"", screen);
			// 威嚇 leaves the player 70% of the attack 10
			Assert.Contains("info_atk_bonus  \"-3\"", Turn());
			Enemy.SetResistDeBuff(100);
			Turn(4);
			Assert.Equal(0, Enemy.GetDeBuffAtkTurn);
			Assert.Equal(0, Enemy.GetDeBuffDefTurn);
			// The battle's end clears what is left.
			Enemy.SetDeBuffdef(-1);
			Enemy.SetNowHp(1);
			Turn(1);
			Assert.Equal(0, Enemy.GetDeBuffDef);
		}

		// Poison takes a fifth of the enemy's HP (a tenth of the player's) at each turn end until its
		// count reaches 3; a stun stops the player's next turn and ends at the turn end after it.
		[Fact]
		public void PoisonTicksForItsTurnsAndAStunSkipsThePlayersTurn()
		{
			OpenBattle();
			string screen = Turn(2);
			Assert.Contains("battle_Ehp_now  \"38\"", screen);
			Assert.Contains("battle_Eicon_poison", screen);
			Turn();
			Assert.Contains("battle_Ehp_now  \"14\"", Turn());
			screen = Turn();
			Assert.Contains("battle_Ehp_now  \"14\"", screen);
			Assert.DoesNotContain("battle_Eicon_poison", screen);
			// 毒牙 4 and 12 of poison, then 締め付け 2 and 12
			Enemy.SetEnemyActionId(6);
			screen = Turn();
			Assert.Contains("info_hp_now  \"78\"", screen);
			Assert.Contains("battle_icon_poison", screen);
			screen = Turn();
			Assert.Contains("info_hp_now  \"64\"", screen);
			Assert.Contains("battle_icon_stun", screen);
			int ap = Player.GetNowAp;
			Assert.Contains("スタン状態のためスキルが使用できません", TestGame.Run("click info_skill_1", "show"));
			Assert.Equal(ap, Player.GetNowAp);
			screen = Turn();
			Assert.Contains("info_hp_now  \"64\"", screen);
			Assert.DoesNotContain("battle_icon_poison", screen);
			Assert.DoesNotContain("battle_icon_stun", screen);
			Assert.Equal(0, Player.GetIsStunned);
		}

		// A poison kill at the turn end decides the battle once: one banner.
		[Fact]
		public void APoisonKillEndsTheBattleOnce()
		{
			OpenBattle();
			Enemy.SetNowHp(5);
			Enemy.SetIsPoison(1);
			Turn();
			TestGame.Run("wait 3");
			Transform area = GameObject.Find("BattleCanvas/BannerArea").transform;
			Assert.Equal(1, Enumerable.Range(0, area.childCount).Count(i => area.GetChild(i).name == "PlayerVictoryBanner(Clone)"));
			// The player's poison kill is a defeat, while the enemy (雄叫び) still stands: no command
			// phase follows it (the input-blocking panel stays).
			OpenBattle();
			Player.SetNowHp(5);
			Player.SetIsPoison(1);
			Enemy.SetEnemyActionId(2);
			Turn();
			TestGame.Run("wait 4");
			Assert.NotNull(GameObject.Find("PlayerLoseBanner(Clone)"));
			Assert.NotNull(GameObject.Find("BattleCanvas/Panel"));
		}

		// After its tenth action the enemy starts again from the first, with the second as next.
		[Fact]
		public void TheEnemysActionsCycleFromOneToTen()
		{
			OpenBattle();
			Enemy.SetEnemyActionId(9);
			Turn();
			string screen = Turn();
			Assert.Contains("battle_Eaction_now_text  \"体当たり\"", screen);
			Assert.Contains("info_enemyactionwindow_name  \"雄叫び\"", TestGame.Run("enter battle_Eaction_next", "show"));
		}

		// Each effect of a skill replaces the one before it on screen: none is left behind.
		[Fact]
		public void ASkillsEffectsDoNotPileUp()
		{
			OpenBattle(() => { Skill wall = SkillRow(51); wall.chargemultiplier = 150; wall.defend = 1; wall.avo = 1; });
			Turn(3);
			Assert.Equal(0, GameObject.Find("EffectCanvas/battle_effect_buff").transform.childCount);
		}

		// Queuing a skill spends its AP at once and cancel gives the last one back; a skill beyond
		// the AP left gives the notice. Each turn end adds 3 AP, only 1 when hungry (not on easy),
		// and 気合 adds 2 to the next one.
		[Fact]
		public void ApIsSpentWhenQueuedAndRefilledAtTheTurnEnd()
		{
			OpenBattle(() => { Player.SetMaxSkillSlot(4); Map.SetSkill(SkillRow(8)); });
			string screen = TestGame.Run("click info_skill_1", "click info_skill_3", "show");
			Assert.Contains("info_ap_now  \"1\"", screen);
			Assert.Contains("info_skill_3  [icon/icon_skill_51]  (button, off)", screen);
			Assert.Contains("battle_action_2  [icon/icon_skill_51]", screen);
			Assert.Contains("notice_message  \"APが不足しています\"", TestGame.Run("click info_skill_2", "show"));
			screen = TestGame.Run("click notice_close", "click battle_btn_cancel", "show");
			Assert.Contains("info_ap_now  \"3\"", screen);
			Assert.Contains("info_skill_3  [icon/icon_skill_51]  (button)", screen);
			Assert.Contains("battle_action_2  [battle/icon_skill_null]", screen);
			Assert.Contains("info_ap_perturn  \"1\"", screen);
			Assert.Contains("info_ap_now  \"5\"", Turn(4));
			Assert.Contains("info_ap_now  \"6\"", Turn());
			screen = OpenBattle(() => MapListManager.Instance.s_date.SetGameDiffculty(1));
			Assert.Contains("info_ap_perturn  \"3\"", screen);
			Assert.Contains("info_ap_now  \"7\"", Turn());
		}
	}
}
