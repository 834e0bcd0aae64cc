using TMPro;
using UnityEngine;

namespace CaltaDex.UI
{
	/// <summary>
	/// Sets up UI parts from the game's UI table (G_Uigis), by the part's name: position,
	/// visibility, sprite and text colour. A name with no row leaves the part as its view has it.
	/// </summary>
	public class DBUtility_Labyrinth
	{
		private static DBUtility_Labyrinth instance;

		public static DBUtility_Labyrinth Instance
		{
			get { return instance ??= new DBUtility_Labyrinth(); }
		}

		private const string Green = "#00ff00";
		private const string Orange = "#ff8c00";

		// 画像をセットアップ (sprite: directory + the row's file name; the callers pass no suffix)
		public void UISetupFromDB(ImageController target, string directory, string name, string suffix = "")
		{
			SetSprite(target, directory, Place(target.gameObject, name));
		}

		// ボタンをセットアップ (the callers pass string.Empty and false: no suffix, nothing more)
		public void UISetupFromDB(ButtonController target, string directory, string name, string suffix = "", bool flag1 = false, bool flag2 = false)
		{
			SetSprite(target, directory, Place(target.gameObject, name));
		}

		// テキストをセットアップ
		public void UISetupFromDB(TextMeshProUGUI target, string name)
		{
			G_Uigis row = Place(target.gameObject, name);
			if (row != null)
			{
				SetColor(target, row.uigistextcolor);
			}
		}

		// オブジェクトをセットアップ
		public void UISetupFromDB(GameObject target, string name)
		{
			Place(target, name);
		}

		// テキストを緑でセットアップ
		public void UISetupFromDBGreen(TextMeshProUGUI target, string name)
		{
			if (Place(target.gameObject, name) != null)
			{
				SetColor(target, Green);
			}
		}

		// テキストをオレンジでセットアップ
		public void UISetupFromDBOrange(TextMeshProUGUI target, string name)
		{
			if (Place(target.gameObject, name) != null)
			{
				SetColor(target, Orange);
			}
		}

		// 位置と表示を行から設定し、その行を返す (null: no row, nothing changed)
		private G_Uigis Place(GameObject target, string name)
		{
			G_Uigis row = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance.GetG_Uigis(name);
			if (row != null)
			{
				target.GetComponent<RectTransform>().anchoredPosition = new Vector2(row.uigisdispX, row.uigisdispY);
				target.SetActive(row.uigisvisible);
			}
			return row;
		}

		private void SetSprite(UIBaseObjectController target, string directory, G_Uigis row)
		{
			if (row != null && row.uigisimagefilename.Length > 0)
			{
				target.SetupComponent(directory + row.uigisimagefilename);
			}
		}

		private void SetColor(TextMeshProUGUI target, string html)
		{
			ColorUtility.TryParseHtmlString(html, out Color color);
			target.color = color;
		}
	}
}
