using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// Application-level actions.
	/// </summary>
	public class SystemCore
	{
		// 終了確認: OK で終了、キャンセルで閉じるだけ
		public void Check_Exit()
		{
			DialogManager_Labyrinth.Instance.DialogCreate("msg_exit", null, null, Application.Quit);
		}
	}
}
