using System.Collections.Generic;

namespace CaltaDex
{
	/// <summary>
	/// The variables of a save file (name -> value).
	/// </summary>
	public class SaveVariableData
	{
		// インゲーム変数
		public Dictionary<string, string> saveIngames;

		// ローカル変数
		public Dictionary<string, string> saveLocalVariable;
	}
}
