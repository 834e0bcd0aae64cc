using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using CaltaDex.System;

namespace CaltaDex
{
	/// <summary>
	/// 変数の初期値 (one row of db/GameVariable.csv; type: ingame, perman or local)
	/// </summary>
	public class GameVariable
	{
		public string name;
		public string type;
		public string value;
	}

	/// <summary>
	/// The game variables: in-game variables (saved with a save file), permanent variables
	/// (saved across games), local variables and labels. Keys are the names with their "$".
	/// </summary>
	public class GlobalManager : SingletonMonoBehaviour<GlobalManager>
	{
		// 永続変数ファイル (name -> value as JSON, in SaveUtility.SaveDataPath)
		public const string PermansFileName = "Permans.json";

		private List<GameVariable> startValues;
		private Dictionary<string, string> ingames;
		private Dictionary<string, string> permans;
		private Dictionary<string, string> locals;

		protected override void Awake()
		{
			base.Awake();
			startValues = DataBaseHolder.ReadTable<GameVariable>("GameVariable");
			permans = StartValues("perman");
			ClearAllVariable();
		}

		private Dictionary<string, string> StartValues(string type)
		{
			return startValues.Where(x => x.type == type).ToDictionary(x => x.name, x => x.value);
		}

		// すべてのローカル変数を初期化 (in-game and local variables back to their start values)
		public void ClearAllVariable()
		{
			ingames = StartValues("ingame");
			locals = StartValues("local");
		}

		// インゲーム変数をすべて取得 (name -> value)
		public Dictionary<string, string> GetAllIngames()
		{
			return ingames;
		}

		// 永続変数をすべて取得 (name -> value)
		public Dictionary<string, string> GetAllPermans()
		{
			return permans;
		}

		// ローカル変数をすべて取得 (name -> value)
		public Dictionary<string, string> GetAllLocals() { return locals; }

		// 永続変数ファイルを読み込み (no file: the values stay)
		public void ReadSavePermansFile()
		{
			string path = Path.Combine(SaveUtility.SaveDataPath, PermansFileName);
			if (!File.Exists(path))
			{
				return;
			}
			foreach (KeyValuePair<string, string> pair in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)))
			{
				permans[pair.Key] = pair.Value;
			}
		}

		// セーブデータの変数で置き換え
		public void ResetAllVariable(Dictionary<string, string> saveIngames, Dictionary<string, string> saveLocalVariable)
		{
			ingames = saveIngames;
			locals = saveLocalVariable;
		}

		// インゲーム変数を更新
		public void UpdateIngame(string name, string value)
		{
			ingames[name] = value;
		}

		// ラベル名からシナリオファイルのパスを取得
		public string returnGlobalLabel(string label)
		{
			return AdvSystem.ScriptParser.FindLabelFile(label);
		}
	}
}
