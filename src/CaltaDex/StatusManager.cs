namespace CaltaDex
{
	/// <summary>
	/// The game's global state flags.
	/// </summary>
	public class StatusManager
	{
		// ゲームモード
		public enum GameMode
		{
			Release = 0,
			Debug
		}

		// メッセージの続き方
		public enum MessageTextMode
		{
			Normal = 0
		}

		// CGギャラリーの状態
		public enum CGGalleryState
		{
			Main = 0
		}

		// ゲームモード (Debug: the debug shortcuts and script jumps work)
		public static GameMode gameMode = GameMode.Release;

		// デバッグ用スクリプトジャンプ
		public static bool isDebugScriptJump = false;

		// ゲーム画面表示中
		public static bool isGameDisplay = false;

		// シーンイベントパネル番号 (-1: none)
		public static int isSceneEventPanelNumber = -1;

		// シーン遷移元フラグ
		public static bool isSceneFromGame = false;
		public static bool isSceneFromLoad = false;
		public static bool isSceneFromQuickLoad = false;
		public static bool isSceneFromTitle = false;

		// メッセージウィンドウ表示
		public static bool isShowMessageWindow = false;

		// メッセージの続き方
		public static MessageTextMode messageContinuation = MessageTextMode.Normal;

		// CGギャラリーの状態
		public static CGGalleryState cgGalleryState = CGGalleryState.Main;
	}
}
