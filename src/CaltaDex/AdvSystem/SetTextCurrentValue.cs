namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// The current-value text shown by the adventure (the map's status line).
	/// </summary>
	public class SetTextCurrentValue
	{
		// テキストを設定
		public void SetTextCurrent(string text)
		{
			throw new global::System.NotImplementedException();
		}
	}
}
