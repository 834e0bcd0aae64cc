using System.Collections.Generic;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// Opens scenes: SetScene replaces the open scene(s), AddScene opens one over them.
	/// </summary>
	public class SceneManager : SingletonMonoBehaviour<SceneManager>
	{
		// フェードの種類
		public enum FadeType
		{
			Black = 0
		}

		// セーブ・ロード画面とギャラリー画面のタブ
		public enum TabType
		{
			Load = 0,
			Visual,
			Event,
			Music,
			Save
		}

		// 次に開く画面のタブ
		public TabType SceneType { get; set; }

		// フェード時間 (秒)
		private const float FadeTime = 0.5f;

		// 開いているシーン (最後が最前面)
		private readonly List<SceneBase> scenes = new List<SceneBase>();

		public IReadOnlyList<SceneBase> OpenScenes { get { return scenes; } }

		// シーンを切り替え: 開いているシーンをすべて閉じて新しいシーンを開く
		public void SetScene(SceneBase scene, FadeType fadeType = FadeType.Black)
		{
			foreach (SceneBase open in scenes)
			{
				open.Destroy();
			}
			scenes.Clear();
			AddScene(scene);
		}

		// シーンを重ねて開く: 下のシーンは更新されない
		public void AddScene(SceneBase scene)
		{
			scenes.Add(scene);
			scene.Create();
			scene.Initialize();
			scene.Fade(1f, FadeTime);
		}

		// AddScene で開いたシーンを閉じ、下のシーンに戻る
		public void RemoveScene(SceneBase scene)
		{
			scenes.Remove(scene);
			scene.Destroy();
		}

		// 最前面のシーンを更新
		private void Update()
		{
			scenes[scenes.Count - 1].UpdateScene();
		}
	}
}
