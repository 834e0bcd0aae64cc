namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// CG・シーン・音楽ギャラリー画面: shows the tab that SceneManager.SceneType names
	/// </summary>
	public class CGSceneMusicGallerySceneController : ScreenSceneBase
	{
		// 初期化: 開くタブだけ表示
		public override void Initialize()
		{
			base.Initialize();
			string tab = SingletonMonoBehaviour<SceneManager>.Instance.SceneType.ToString();
			foreach (string name in new[] { "Visual", "Event", "Music" })
			{
				view.transform.Find(name).gameObject.SetActive(name == tab);
			}
		}
	}
}
