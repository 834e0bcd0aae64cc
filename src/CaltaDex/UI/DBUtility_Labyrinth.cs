using TMPro;
using UnityEngine;

namespace CaltaDex.UI
{
	/// <summary>
	/// Sets up UI parts from the game's UI table (G_Uigis), by the part's name.
	/// </summary>
	public class DBUtility_Labyrinth
	{
		private static DBUtility_Labyrinth instance;

		public static DBUtility_Labyrinth Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DBUtility_Labyrinth();
				}
				return instance;
			}
		}

		// 画像をセットアップ
		public void UISetupFromDB(ImageController target, string directory, string name, string suffix = "")
		{
			throw new global::System.NotImplementedException();
		}

		// ボタンをセットアップ
		public void UISetupFromDB(ButtonController target, string directory, string name, string suffix = "", bool flag1 = false, bool flag2 = false)
		{
			throw new global::System.NotImplementedException();
		}

		// テキストをセットアップ
		public void UISetupFromDB(TextMeshProUGUI target, string name)
		{
			throw new global::System.NotImplementedException();
		}

		// オブジェクトをセットアップ
		public void UISetupFromDB(GameObject target, string name)
		{
			throw new global::System.NotImplementedException();
		}

		// テキストを緑でセットアップ
		public void UISetupFromDBGreen(TextMeshProUGUI target, string name)
		{
			throw new global::System.NotImplementedException();
		}

		// テキストをオレンジでセットアップ
		public void UISetupFromDBOrange(TextMeshProUGUI target, string name)
		{
			throw new global::System.NotImplementedException();
		}
	}
}
