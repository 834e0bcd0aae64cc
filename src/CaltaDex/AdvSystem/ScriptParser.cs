namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// Reads the scenario line by line.
	/// </summary>
	public class ScriptParser
	{
		// 現在の行
		public int nowCurrentNum;
	}
}
