using UnityEngine.Events;

namespace CaltaDex
{
	/// <summary>
	/// Notices and dialogs of the game.
	/// </summary>
	public class DialogManager_Labyrinth
	{
		private static DialogManager_Labyrinth instance;

		public static DialogManager_Labyrinth Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DialogManager_Labyrinth();
				}
				return instance;
			}
		}

		// お知らせを表示 (the callers pass null for onClose and onOpen)
		public void NoticeCreateNoTaskName(string message, UnityAction onClose, string title, bool isModal = false, bool autoClose = false, UnityAction onOpen = null)
		{
			throw new global::System.NotImplementedException();
		}

		// 確認ダイアログを表示 (key: message id; onOk runs on confirmation)
		public void DialogCreate(string key, string title, UnityAction onCancel, UnityAction onOk)
		{
			throw new global::System.NotImplementedException();
		}

		// スキル入れ替えダイアログを表示
		public void SkillSelectDialogCreate(string key)
		{
			throw new global::System.NotImplementedException();
		}
	}
}
