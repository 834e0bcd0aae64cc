using DG.Tweening;
using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// セーブ・ロード画面 (the tab comes from SceneManager.SceneType)
	/// </summary>
	public class SaveLoadSceneController : SceneBase
	{
		public override void Create()
		{
			throw new global::System.NotImplementedException();
		}

		public override void Initialize()
		{
			throw new global::System.NotImplementedException();
		}

		public override void UpdateScene()
		{
			throw new global::System.NotImplementedException();
		}

		public override void Destroy()
		{
			throw new global::System.NotImplementedException();
		}

		public override CanvasGroup GetCanvasGroup()
		{
			throw new global::System.NotImplementedException();
		}

		public override Tweener Fade(float endValue, float duration)
		{
			throw new global::System.NotImplementedException();
		}

		public override void SetActive(bool flag)
		{
			throw new global::System.NotImplementedException();
		}

		public override bool GetActive()
		{
			throw new global::System.NotImplementedException();
		}
	}
}
