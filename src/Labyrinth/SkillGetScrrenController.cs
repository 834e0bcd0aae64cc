using System.Collections.Generic;
using System.IO;
using CaltaDex;
using CaltaDex.AdvSystem;
using CaltaDex.UI;
using TMPro;
using UnityEngine;

namespace Labyrinth
{
	/// <summary>
	/// スキル獲得画面: shows the reward skill of the defeated enemy and gives it on OK; with the skill
	/// slots full, the overwrite dialog lets the player pick the skill to replace. Then the game goes
	/// on as after a win without a reward skill (the map, or the scenario of label_win).
	/// </summary>
	public class SkillGetScrrenController : UIBaseObjectController
	{
		[SerializeField]
		ImageController skillIcon = null;
		[SerializeField]
		List<TextMeshProUGUI> skillTextList = null;   // 0,名前 1,レベル 2,説明 3,AP
		[SerializeField]
		ButtonController okButton = null;

		Enemy boss;
		Skill skill;

		// 初期化
		public void Initialize()
		{
			boss = DataBaseHolder_Game.Instance.GetEnemy().Find(x => x.id == MapListManager.Instance.s_enemyData.battleEnemyId);
			skill = DataBaseHolder_Game.Instance.GetSkill().Find(x => x.id == boss.rewardskillid1);
			G_Text text = DataBaseHolder_Game.Instance.GetG_Text().Find(x => x.id == skill.textid);
			skillIcon.SetupComponent("icon/" + skill.icon);
			skillTextList[0].SetText(skill.name);
			skillTextList[1].SetText(skill.level.ToString());
			skillTextList[2].SetText(text.message);
			skillTextList[3].SetText(skill.ap.ToString());
			okButton.onClick.AddListener(GetSkill);
		}

		// スキルを獲得 (空きスロットがなければ入れ替えダイアログ)
		void GetSkill()
		{
			AudioManager.Instance.SysSeSetUp_ForGame("system_click", 0);
			AudioManager.Instance.PlaySysSE(0);
			okButton.SetInteractive(false);
			if (MapListManager.Instance.s_haveSkillList.Count < MapListManager.Instance.s_playerState.GetMaxSkillSlot)
			{
				MapListManager.Instance.SetSkill(skill);
				GoOn();
			}
			else
			{
				// 入れ替えダイアログは RewardSkill1 のスキルを選んだスロットに入れ、閉じたら先へ進む
				MapListManager.Instance.s_playerState.SetRewardSkill1(skill.id);
				DialogManager_Labyrinth.Instance.SkillSelectDialogCreate("mgs_skill_overwrite", GoOn);
			}
		}

		// 勝利後の遷移 (マップ、または label_win のシナリオ)
		void GoOn()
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
