using CaltaDex.UI;
using DG.Tweening;
using Labyrinth;
using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// アドベンチャー画面: runs the loaded scenario from its first update, line by line. A message
	/// waits for a click on the message window; a command calls its GameOrderAnalysis handler, and
	/// one that changes the scene ends the run. At the end of the file the game goes back.
	/// </summary>
	public class AdventureSceneController : SceneBase
	{
		AdventureController controller; // シーンコントローラ
		MessageWindowController messageWindow; // メッセージウィンドウ
		bool started; // 実行開始済み
		bool waiting; // クリック待ち
		bool closed; // 破棄済み (the scene changed)

		// シーン作成
		public override void Create()
		{
			GameObject parent = SystemUtility_Game.GetScenePrefabParent();
			controller = UIManager.Create<AdventureController>(parent, "AdventureSceneController");
			// 画像の表示先: kept until the next screen removes it
			if (GameObject.Find(GraphicWrapper.GraphicControllerName) == null)
			{
				new GameObject(GraphicWrapper.GraphicControllerName).transform.SetParent(parent.transform);
			}
		}

		// 初期化
		public override void Initialize()
		{
			messageWindow = AdventureController.GetMessageWindow();
			messageWindow.GetComponent<ButtonController>().onClick.AddListener(OnClickMessage);
		}

		// 更新
		public override void UpdateScene()
		{
			ScriptParser parser = GameManager.Instance.AdvSystemCore.ScriptParser;
			if (!started)
			{
				started = true;
				messageWindow.SetActive(StatusManager.isShowMessageWindow);
				// ロードから: the saved text is on screen at the saved line
				if (StatusManager.isSceneFromLoad)
				{
					StatusManager.isSceneFromLoad = false;
					ShowMessage(GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue.TextCurrent);
					waiting = true;
					return;
				}
			}
			if (waiting)
			{
				return;
			}
			while (!closed && parser.nowCurrentNum < parser.lines.Count)
			{
				string line = parser.lines[parser.nowCurrentNum];
				if (line.StartsWith("\\"))
				{
					// 先に次の行へ (a handler may set the line itself)
					parser.nowCurrentNum++;
					parser.Order(line);
				}
				else if (line.Length == 0 || line.StartsWith(":"))
				{
					parser.nowCurrentNum++;
				}
				else
				{
					ShowMessage(line);
					// 通常: クリックで次の行へ
					if (StatusManager.messageContinuation == StatusManager.MessageTextMode.Normal)
					{
						waiting = true;
						return;
					}
					parser.nowCurrentNum++;
				}
			}
			if (!closed)
			{
				End();
			}
		}

		// メッセージを表示
		private void ShowMessage(string text)
		{
			StatusManager.isShowMessageWindow = true;
			messageWindow.SetActive(true);
			messageWindow.SetMessage(text);
			GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue.SetTextCurrent(text);
		}

		// メッセージウィンドウのクリック: 次の行へ
		private void OnClickMessage()
		{
			if (waiting)
			{
				waiting = false;
				GameManager.Instance.AdvSystemCore.ScriptParser.nowCurrentNum++;
			}
		}

		// ファイルの終わり: デバッグ画面、ゲームから開いたならマップ、それ以外はタイトルへ
		private void End()
		{
			GameManager.Instance.WrapperManager.GraphicWrapper.Destroy();
			SceneManager sceneManager = SingletonMonoBehaviour<SceneManager>.Instance;
			if (StatusManager.gameMode == StatusManager.GameMode.Debug && StatusManager.isDebugScriptJump)
			{
				sceneManager.SetScene(new DebugScreenSceneController());
			}
			else if (StatusManager.isSceneFromGame)
			{
				sceneManager.SetScene(new MapSceneController());
			}
			else
			{
				sceneManager.SetScene(new TitleSceneController());
			}
		}

		// 破棄
		public override void Destroy()
		{
			closed = true;
			Object.Destroy(controller.gameObject);
		}

		// アルファ値が変更できるコンポーネントを取得
		public override CanvasGroup GetCanvasGroup()
		{
			return controller.GetComponent<CanvasGroup>();
		}

		// フェード
		public override Tweener Fade(float endValue, float duration)
		{
			CanvasGroup canvasGroup = controller.GetComponent<CanvasGroup>();
			canvasGroup.alpha = endValue == 1f ? 0f : canvasGroup.alpha;
			return canvasGroup.DOFade(endValue, duration);
		}

		// アクティブ状態を切り替え
		public override void SetActive(bool flag)
		{
			controller.gameObject.SetActive(flag);
		}

		// アクティブ状態を取得
		public override bool GetActive()
		{
			return controller.gameObject.activeSelf;
		}
	}
}
