using CaltaDex.UI;
using DG.Tweening;
using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// A plain screen: its view is Prefabs/(class name).json (root with CanvasGroup); opened over
	/// another with AddScene, its "CloseButton" closes it back to the scene below.
	/// </summary>
	public abstract class ScreenSceneBase : SceneBase
	{
		protected CanvasGroup view; // ビュー

		// シーン作成
		public override void Create()
		{
			view = UIManager.Create<CanvasGroup>(SystemUtility_Game.GetScenePrefabParent(), GetType().Name, GetType().Name);
		}

		// 初期化: 閉じるボタン
		public override void Initialize()
		{
			Find<ButtonController>("CloseButton").onClick.AddListener(() => SingletonMonoBehaviour<SceneManager>.Instance.RemoveScene(this));
		}

		// ビューの部品を取得
		protected T Find<T>(string path)
		{
			return view.transform.Find(path).GetComponent<T>();
		}

		// 更新
		public override void UpdateScene()
		{
		}

		// 破棄
		public override void Destroy()
		{
			Object.Destroy(view.gameObject);
		}

		// アルファ値が変更できるコンポーネントを取得
		public override CanvasGroup GetCanvasGroup()
		{
			return view;
		}

		// フェード
		public override Tweener Fade(float endValue, float duration)
		{
			view.alpha = endValue == 1f ? 0f : view.alpha;
			return view.DOFade(endValue, duration);
		}

		// アクティブ状態を切り替え
		public override void SetActive(bool flag)
		{
			view.gameObject.SetActive(flag);
		}

		// アクティブ状態を取得
		public override bool GetActive()
		{
			return view.gameObject.activeSelf;
		}
	}
}
