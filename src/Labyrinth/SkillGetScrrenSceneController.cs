using System.IO;
using CaltaDex;
using CaltaDex.AdvSystem;
using CaltaDex.UI;
using TMPro;

namespace Labyrinth
{
	/// <summary>
	/// スキル獲得画面: shows the reward skill of the defeated enemy and gives it on OK; with the skill
	/// slots full, the overwrite dialog lets the player pick the skill to replace. Then the game goes
	/// on as after a win without a reward skill (the map, or the scenario of label_win).
	/// </summary>
	public class SkillGetScrrenSceneController : ScreenSceneBase
	{
		private const string icondirectoryName = "icon/";

		private Enemy boss;
		private Skill skill;

		public override void Initialize()
		{
			boss = DataBaseHolder_Game.Instance.GetEnemy().Find(x => x.id == MapListManager.Instance.s_enemyData.battleEnemyId);
			skill = DataBaseHolder_Game.Instance.GetSkill().Find(x => x.id == boss.rewardskillid1);
			Find<ImageController>("skillget_icon").SetupComponent(icondirectoryName + skill.icon);
			Find<TextMeshProUGUI>("skillget_name").SetText(skill.name);
			Find<TextMeshProUGUI>("skillget_level").SetText(skill.level.ToString());
			Find<TextMeshProUGUI>("skillget_text").SetText(DataBaseHolder_Game.Instance.GetG_Text().Find(x => x.id == skill.textid).message);
			Find<TextMeshProUGUI>("skillget_ap").SetText(skill.ap.ToString());
			ButtonController ok = Find<ButtonController>("skillget_btn_ok");
			ok.onClick.AddListener(delegate ()
			{
				AudioManager.Instance.SysSeSetUp_ForGame("system_click", 0);
				AudioManager.Instance.PlaySysSE(0);
				ok.SetInteractive(false);
				// スキル枠に空きがあればそのまま獲得、なければ入れ替えダイアログ (RewardSkill1 のスキルを
				// 選んだ枠に入れる) が閉じてから先へ進む
				if (MapListManager.Instance.s_haveSkillList.Count < MapListManager.Instance.s_playerState.GetMaxSkillSlot)
				{
					MapListManager.Instance.SetSkill(skill);
					GoOn();
				}
				else
				{
					MapListManager.Instance.s_playerState.SetRewardSkill1(skill.id);
					DialogManager_Labyrinth.Instance.SkillSelectDialogCreate("mgs_skill_overwrite", GoOn);
				}
			});
		}

		// 勝利後の遷移 (マップ、または label_win のシナリオ)
		private void GoOn()
		{
			if (boss.label_win == "0")
			{
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new MapSceneController());
			}
			else
			{
				StatusManager.isSceneFromGame = true;
				string label = boss.label_win.Replace(":", "");
				string path = SingletonMonoBehaviour<GlobalManager>.Instance.returnGlobalLabel(label);
				GameManager.Instance.AdvSystemCore.LoadScenarioFile(Path.GetFileName(path), label, "");
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController());
			}
		}
	}
}
