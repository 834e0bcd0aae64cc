using System.IO;
using CaltaDex.UI;
using DG.Tweening;
using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// デバッグ画面: a button a scenario file; a click runs that scenario with the debug script
	/// jump on (\MAP and \BATTLE come back here); BackToTitle turns it off and opens the title.
	/// </summary>
	public class DebugScreenSceneController : SceneBase
	{
		CanvasGroup view; // 画面

		// シーン作成 (the adventure's graphics, which SetMap and SetBattle keep on this path, go)
		public override void Create()
		{
			GameManager.Instance.WrapperManager.GraphicWrapper.Destroy();
			view = UIManager.Create<CanvasGroup>(SystemUtility_Game.GetScenePrefabParent(), "DebugScreenSceneController", "DebugScreen");
		}

		// 初期化: シナリオファイルのボタンを並べる
		public override void Initialize()
		{
			Transform template = view.transform.Find("List/Button");
			foreach (string path in ScriptParser.GetScenarioFiles())
			{
				string file = Path.GetFileName(path);
				GameObject button = Object.Instantiate(template.gameObject, template.parent);
				button.name = file;
				button.SetActive(true);
				button.GetComponent<ButtonController>().onClick.AddListener(() => Jump(file));
			}
			view.transform.Find("BackToTitle").GetComponent<ButtonController>().onClick.AddListener(Back);
		}

		// シナリオを実行
		private void Jump(string file)
		{
			StatusManager.isDebugScriptJump = true;
			StatusManager.isShowMessageWindow = true;
			GameManager.Instance.AdvSystemCore.LoadScenarioFile(file, string.Empty);
			SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController());
		}

		// タイトルへ戻る
		private void Back()
		{
			StatusManager.isDebugScriptJump = false;
			SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TitleSceneController());
		}

		// 更新
		public override void UpdateScene()
		{
		}

		// 破棄
		public override void Destroy()
		{
			Object.Destroy(view.gameObject);
		}

		// アルファ値が変更できるコンポーネントを取得
		public override CanvasGroup GetCanvasGroup()
		{
			return view;
		}

		// フェード
		public override Tweener Fade(float endValue, float duration)
		{
			view.alpha = endValue == 1f ? 0f : view.alpha;
			return view.DOFade(endValue, duration);
		}

		// アクティブ状態を切り替え
		public override void SetActive(bool flag)
		{
			view.gameObject.SetActive(flag);
		}

		// アクティブ状態を取得
		public override bool GetActive()
		{
			return view.gameObject.activeSelf;
		}
	}
}
