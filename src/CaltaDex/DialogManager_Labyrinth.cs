/*
 * Opens notices and dialogs from view prefabs placed under the scene parent. It finds each child
 * part by its path and wires the part's buttons to Close. Close destroys the view first and then
 * runs the caller's callback, so a callback sees the dialog as already closing. The skill dialog
 * reads the reward skill id from MapListManager's player state. It offers held skill slots 1 to 6,
 * hiding the buttons of empty slots.
 */
using System.Collections;
using System.Collections.Generic;
using CaltaDex.AdvSystem;
using CaltaDex.UI;
using Labyrinth;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace CaltaDex
{
	/// <summary>
	/// Notices and dialogs of the game, opened over the current scene under the scene parent.
	/// </summary>
	public class DialogManager_Labyrinth
	{
		/// <summary>
		/// This is a plain class, not a component, and it is created on the first access to
		/// Instance.
		/// </summary>
		private static DialogManager_Labyrinth instance;

		public static DialogManager_Labyrinth Instance
		{
			get { return instance ??= new DialogManager_Labyrinth(); }
		}

		// ダイアログの文言 (key: メッセージID)
		private static readonly Dictionary<string, string> messages = new Dictionary<string, string>
		{
			{ "msg_use_item", "アイテムを使用しますか？" },
			{ "mgs_skill_overwrite", "スキルがいっぱいです。忘れるスキルを選んでください。" },
			{ "msg_exit", "ゲームを終了しますか？" },
		};

		// 自動で閉じるお知らせが閉じるまでの秒数
		private const float autoCloseTime = 2f;

		// お知らせを表示: クリックで閉じる (autoClose: 時間でも閉じる; isModal は使わない)
		public void NoticeCreateNoTaskName(string message, UnityAction onClose, string title, bool isModal = false, bool autoClose = false, UnityAction onOpen = null)
		{
			UIBaseObjectController notice = Open("NoticeDialog");
			Find<TextMeshProUGUI>(notice, "notice_title").SetText(title);
			Find<TextMeshProUGUI>(notice, "notice_message").SetText(message);
			Find<ButtonController>(notice, "notice_close").onClick.AddListener(delegate ()
			{
				Close(notice, onClose);
			});
			if (autoClose)
			{
				// The coroutine runs on the notice, so Unity stops it if a click destroys the
				// notice first. This keeps onClose from running twice.
				notice.StartCoroutine(AutoClose(notice, onClose));
			}
			// onOpen runs after the notice is filled and wired, and before any close.
			onOpen?.Invoke();
		}

		// 確認ダイアログを表示: OK で閉じて onOk、キャンセルで閉じて onCancel
		public void DialogCreate(string key, string title, UnityAction onCancel, UnityAction onOk)
		{
			UIBaseObjectController dialog = Open("ConfirmDialog");
			// The key must be one of the keys in messages, or the indexer throws
			// KeyNotFoundException.
			Find<TextMeshProUGUI>(dialog, "dialog_message").SetText(messages[key]);
			Find<ButtonController>(dialog, "dialog_ok").onClick.AddListener(delegate ()
			{
				Close(dialog, onOk);
			});
			Find<ButtonController>(dialog, "dialog_cancel").onClick.AddListener(delegate ()
			{
				Close(dialog, onCancel);
			});
		}

		// スキル入れ替えダイアログを表示: 選んだ所持スキルを報酬スキル (RewardSkill1) に入れ替える。
		// 「そのまま」は何も変えずに閉じる。閉じた時に onClose
		public void SkillSelectDialogCreate(string key, UnityAction onClose = null)
		{
			UIBaseObjectController dialog = Open("SkillSelectDialog");
			// When no skill has that id, Find gives null; the name then shows empty and slot
			// clicks only close.
			Skill newSkill = DataBaseHolder_Game.Instance.GetSkill().Find(x => x.id == MapListManager.Instance.s_playerState.GetRewardSkill1);
			Find<TextMeshProUGUI>(dialog, "skill_select_message").SetText(messages[key]);
			Find<TextMeshProUGUI>(dialog, "skill_select_new").SetText(newSkill == null ? string.Empty : newSkill.name);
			for (int i = 1; i <= 6; i++)
			{
				// A copy is needed because the for variable is shared across iterations. Without
				// it, every delegate would see 7.
				int num = i;
				ButtonController button = Find<ButtonController>(dialog, "skill_select_" + num);
				// Slots the player does not hold hide their button.
				if (!MapListManager.Instance.s_haveSkillList.ContainsKey(num))
				{
					button.SetActive(false);
					continue;
				}
				MapList.S_HaveSkillList haveSkill = MapListManager.Instance.s_haveSkillList[num];
				button.SetupComponent("icon/" + haveSkill.icon);
				Find<TextMeshProUGUI>(button, "text").SetText(haveSkill.name);
				button.onClick.AddListener(delegate ()
				{
					if (newSkill != null)
					{
						// The held-skill entry is handed the new skill and its slot number.
						haveSkill.SetS_Skill(newSkill, num);
					}
					Close(dialog, onClose);
				});
			}
			Find<ButtonController>(dialog, "skill_select_keep").onClick.AddListener(delegate ()
			{
				Close(dialog, onClose);
			});
		}

		private static UIBaseObjectController Open(string view)
		{
			return UIManager.Create<UIBaseObjectController>(SystemUtility_Game.GetScenePrefabParent(), view, view);
		}

		// 閉じる
		private static void Close(UIBaseObjectController dialog, UnityAction then)
		{
			// Unity destroys the object at the end of the frame, and the callback runs right away.
			Object.Destroy(dialog.gameObject);
			then?.Invoke();
		}

		private static IEnumerator AutoClose(UIBaseObjectController notice, UnityAction onClose)
		{
			yield return new WaitForSeconds(autoCloseTime);
			Close(notice, onClose);
		}

		/// <summary>
		/// Transform.Find takes a path relative to the parent; a missing part makes this throw
		/// NullReferenceException.
		/// </summary>
		private static T Find<T>(Component parent, string path)
		{
			return parent.transform.Find(path).GetComponent<T>();
		}
	}
}
