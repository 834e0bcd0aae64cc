using TMPro;
using UnityEngine;

namespace CaltaDex.UI
{
	/// <summary>
	/// The adventure's message window: the message text and the face panel.
	/// </summary>
	public class MessageWindowController : UIBaseObjectController
	{
		// メッセージ
		[SerializeField]
		private TextMeshProUGUI messageText = null;

		// 顔グラフィック
		[SerializeField]
		private ImageController facePanel = null;

		// メッセージを表示
		public void SetMessage(string text)
		{
			messageText.SetText(text);
		}

		// 顔グラフィックを消去
		public void FacePanelRemove()
		{
			facePanel.SetActive(false);
		}
	}
}
