using CaltaDex.AdvSystem;
using CaltaDex.UI;
using UnityEngine;

namespace CaltaDex
{
	/// <summary>
	/// The boot component: owns the adventure system, its command wrappers and the system core,
	/// brings up the managers and opens the title.
	/// </summary>
	public class GameManager : SingletonMonoBehaviour<GameManager>
	{
		// アドベンチャーシステム (created at boot)
		public AdvSystemCore AdvSystemCore { get; private set; }

		// コマンドラッパー (created at boot)
		public WrapperManager WrapperManager { get; private set; }

		// システム (created at boot)
		public SystemCore SystemCore { get; private set; }

		protected override void Awake()
		{
			base.Awake();
			AdvSystemCore = new AdvSystemCore();
			WrapperManager = new WrapperManager();
			SystemCore = new SystemCore();
		}

		// 起動: マネージャーとシーンの親を作成してタイトルを開く
		private void Start()
		{
			new GameObject(SystemUtility_Game.ScenePrefabParentName).AddComponent<Canvas>();
			_ = SingletonMonoBehaviour<AudioManager>.Instance;
			_ = SingletonMonoBehaviour<GlobalManager>.Instance;
			_ = SingletonMonoBehaviour<DataBaseHolder>.Instance;
			_ = SingletonMonoBehaviour<DataBaseHolder_Game>.Instance;
			SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TitleSceneController());
		}
	}
}
