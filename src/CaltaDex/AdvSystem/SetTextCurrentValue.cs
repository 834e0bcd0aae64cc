namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// The current text: the message on screen, or the fixed text the map sets. Saves keep it.
	/// </summary>
	public class SetTextCurrentValue
	{
		// 現在のテキスト
		public string TextCurrent { get; private set; } = string.Empty;

		// テキストを設定
		public void SetTextCurrent(string text)
		{
			TextCurrent = text;
		}
	}
}
