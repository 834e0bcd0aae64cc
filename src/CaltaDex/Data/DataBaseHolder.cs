using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace CaltaDex
{
	/// <summary>
	/// The framework's data tables.
	/// </summary>
	public class DataBaseHolder : SingletonMonoBehaviour<DataBaseHolder>
	{
		// UI設定 (uigisname -> row), read on first use
		private Dictionary<string, UiDataSourse> uigis;

		// UI設定を名前で取得
		public UiDataSourse GetUigis(string name)
		{
			uigis ??= ReadTable<UiDataSourse>("UiDataSourse").ToDictionary(x => x.uigisname);
			return uigis[name];
		}

		// db/<table>.csv を読み込み: one T a row, the header row names T's fields
		public static List<T> ReadTable<T>(string table) where T : new()
		{
			string[] lines = Resources.Load<TextAsset>("db/" + table).text.Replace("\r", "").Split('\n');
			FieldInfo[] fields = lines[0].Split(',').Select(x => typeof(T).GetField(x)).ToArray();
			List<T> rows = new List<T>();
			foreach (string line in lines.Skip(1).Where(x => x.Length > 0))
			{
				string[] cells = line.Split(',');
				T row = new T();
				for (int i = 0; i < fields.Length; i++)
				{
					fields[i].SetValue(row, Convert.ChangeType(cells[i], fields[i].FieldType, CultureInfo.InvariantCulture));
				}
				rows.Add(row);
			}
			return rows;
		}
	}
}
