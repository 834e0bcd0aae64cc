namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// Application-level actions.
	/// </summary>
	public class SystemCore
	{
		// 終了確認
		public void Check_Exit()
		{
			throw new global::System.NotImplementedException();
		}
	}
}
