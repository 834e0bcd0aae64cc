using UnityEngine;

namespace CaltaDex.UI
{
	/// <summary>
	/// The adventure screen.
	/// </summary>
	public class AdventureController : UIBaseObjectController
	{
		// 表示中のアドベンチャー画面
		private static AdventureController current;

		// メッセージウィンドウ
		[SerializeField]
		private MessageWindowController messageWindow = null;

		private void Awake()
		{
			current = this;
		}

		// メッセージウィンドウを取得 (of the adventure screen on show)
		public static MessageWindowController GetMessageWindow()
		{
			return current.messageWindow;
		}
	}
}
