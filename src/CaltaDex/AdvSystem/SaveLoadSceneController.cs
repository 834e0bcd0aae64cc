using CaltaDex.UI;
using TMPro;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// セーブ・ロード画面 (the tab comes from SceneManager.SceneType): a FilePanelController a
	/// slot. On the Save tab a click saves into that slot; on the Load tab a click on a used slot
	/// loads it (empty slots are off). The CloseButton closes it back.
	/// </summary>
	public class SaveLoadSceneController : ScreenSceneBase
	{
		private SceneManager.TabType tab; // 開いたタブ
		private FilePanelController[] panels; // スロット 1 から順に

		// 初期化: タブ名とスロット
		public override void Initialize()
		{
			base.Initialize();
			tab = SingletonMonoBehaviour<SceneManager>.Instance.SceneType;
			Find<TextMeshProUGUI>("Title").SetText(tab.ToString());
			panels = view.GetComponentsInChildren<FilePanelController>();
			for (int i = 0; i < panels.Length; i++)
			{
				int number = i + 1;
				panels[i].GetComponent<ButtonController>().onClick.AddListener(() => PanelClick(number));
				SetupPanel(number);
			}
		}

		// スロットを表示 (Load: only a used slot can be clicked)
		private void SetupPanel(int number)
		{
			bool used = panels[number - 1].Setup(AdvSystemUtility.SaveType, number);
			panels[number - 1].GetComponent<ButtonController>().SetInteractive(tab == SceneManager.TabType.Save || used);
		}

		// スロットのクリック
		private void PanelClick(int number)
		{
			if (tab == SceneManager.TabType.Save)
			{
				AdvSystemUtility.GetInstance().SaveGame(AdvSystemUtility.SaveType, number);
				SetupPanel(number);
			}
			else
			{
				AdvSystemUtility.GetInstance().LoadGame(AdvSystemUtility.SaveType, number);
			}
		}
	}
}
