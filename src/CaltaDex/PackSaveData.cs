namespace CaltaDex
{
	/// <summary>
	/// One save file's contents.
	/// </summary>
	public class PackSaveData
	{
		// 変数
		public SaveVariableData saveVariableData;

		// シーンとマップの状態
		public SaveListManager saveListManager;

		// シナリオファイル名
		public string scenarioFileName;

		// シナリオの現在の行
		public int scenarioCurrentNum;

		// 現在のテキスト
		public string textCurrent;
	}
}
