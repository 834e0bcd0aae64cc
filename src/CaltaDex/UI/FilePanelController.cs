using System.IO;
using CaltaDex.System;
using TMPro;
using UnityEngine;

namespace CaltaDex.UI
{
	/// <summary>
	/// A save file panel of the save/load screen: shows the slot's saved text and date.
	/// </summary>
	public class FilePanelController : UIBaseObjectController
	{
		// セーブ種別 (TitleController turns the name into the save type "Save")
		public enum FilePanelType
		{
			NormalSave = 0
		}

		[SerializeField] private TextMeshProUGUI saveText; // セーブ時のテキスト
		[SerializeField] private TextMeshProUGUI dateText; // セーブ日時

		// セーブファイルの内容を表示 (false: an empty slot, shown blank)
		public bool Setup(string type, int number)
		{
			string fileName = SaveUtility.RenameSaveFileName(type, number.ToString());
			PackSaveData data;
			bool used = new DataEncrypt().ReadAndDecript(fileName, out data);
			saveText.SetText(used ? data.textCurrent : string.Empty);
			dateText.SetText(used ? File.GetLastWriteTime(fileName).ToString("yyyy/MM/dd HH:mm") : string.Empty);
			return used;
		}
	}
}
