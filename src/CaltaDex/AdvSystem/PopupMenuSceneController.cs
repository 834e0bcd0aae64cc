using CaltaDex.UI;
using UnityEngine;
using UnityEngine.Events;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// ポップアップメニュー: opened at a place over the current scene, it offers the system
	/// functions and closes before running the chosen one (its CloseButton just closes).
	/// </summary>
	public class PopupMenuSceneController : ScreenSceneBase
	{
		private readonly Vector3 position; // 表示位置

		public PopupMenuSceneController(Vector3 pos)
		{
			position = pos;
		}

		// 初期化: 位置とメニュー項目
		public override void Initialize()
		{
			base.Initialize();
			view.GetComponent<RectTransform>().anchoredPosition3D = position;
			AdvSystemUtility utility = AdvSystemUtility.GetInstance();
			SetItem("menu_save", utility.SaveButton_Click);
			SetItem("menu_load", utility.LoadButton_Click);
			SetItem("menu_qsave", utility.QuickSaveButton_Click);
			SetItem("menu_qload", utility.QuickLoadButton_Click);
			SetItem("menu_config", utility.ConfigButton_Click);
		}

		private void SetItem(string name, UnityAction action)
		{
			Find<ButtonController>(name).onClick.AddListener(() =>
			{
				SingletonMonoBehaviour<SceneManager>.Instance.RemoveScene(this);
				action();
			});
		}
	}
}
