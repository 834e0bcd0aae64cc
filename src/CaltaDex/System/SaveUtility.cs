using System.IO;
using UnityEngine;

namespace CaltaDex.System
{
	/// <summary>
	/// Save file locations and names.
	/// </summary>
	public static class SaveUtility
	{
		// セーブデータのフォルダ (made when missing)
		public static string SaveDataPath
		{
			get { return Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "SaveData")).FullName; }
		}

		// セーブ種別と番号からファイルのパスを作成 ("Save", "12" -> SaveDataPath/Save012.dat)
		public static string RenameSaveFileName(string type, string number)
		{
			return Path.Combine(SaveDataPath, type + number.PadLeft(3, '0') + ".dat");
		}
	}
}
