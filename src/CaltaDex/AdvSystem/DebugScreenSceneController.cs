using System.IO;
using CaltaDex.UI;
using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// デバッグ画面: a button a scenario file; a click runs that scenario with the debug script
	/// jump on (\MAP and \BATTLE come back here); BackToTitle turns it off and opens the title.
	/// </summary>
	public class DebugScreenSceneController : ScreenSceneBase
	{
		// シーン作成 (the adventure's graphics, which SetMap and SetBattle keep on this path, go)
		public override void Create()
		{
			GameManager.Instance.WrapperManager.GraphicWrapper.Destroy();
			base.Create();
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
			Find<ButtonController>("BackToTitle").onClick.AddListener(Back);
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
	}
}
