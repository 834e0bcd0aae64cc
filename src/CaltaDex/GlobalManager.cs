using System.Collections.Generic;

namespace CaltaDex
{
	/// <summary>
	/// The game variables: in-game variables (saved with a save file), permanent variables
	/// (saved across games) and labels.
	/// </summary>
	public class GlobalManager : SingletonMonoBehaviour<GlobalManager>
	{
		// すべてのローカル変数を初期化
		public void ClearAllVariable()
		{
			throw new global::System.NotImplementedException();
		}

		// インゲーム変数をすべて取得 (name -> value)
		public Dictionary<string, string> GetAllIngames()
		{
			throw new global::System.NotImplementedException();
		}

		// 永続変数をすべて取得 (name -> value)
		public Dictionary<string, string> GetAllPermans()
		{
			throw new global::System.NotImplementedException();
		}

		// 永続変数ファイルを読み込み
		public void ReadSavePermansFile()
		{
			throw new global::System.NotImplementedException();
		}

		// セーブデータの変数で置き換え
		public void ResetAllVariable(Dictionary<string, string> saveIngames, Dictionary<string, string> saveLocalVariable)
		{
			throw new global::System.NotImplementedException();
		}

		// インゲーム変数を更新
		public void UpdateIngame(string name, string value)
		{
			throw new global::System.NotImplementedException();
		}

		// ラベル名からシナリオファイルのパスを取得
		public string returnGlobalLabel(string label)
		{
			return AdvSystem.ScriptParser.FindLabelFile(label);
		}
	}
}
