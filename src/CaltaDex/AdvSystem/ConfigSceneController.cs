namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// 設定画面 (opens over the title or the map and closes back)
	/// </summary>
	public class ConfigSceneController : ScreenSceneBase
	{
	}
}
