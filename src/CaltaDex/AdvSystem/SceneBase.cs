using DG.Tweening;
using UnityEngine;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// A scene that SceneManager opens, updates, fades and closes. A scene is a plain object that
	/// creates its view in Create and removes it in Destroy.
	/// </summary>
	public abstract class SceneBase
	{
		// シーン作成
		public abstract void Create();

		// 初期化
		public abstract void Initialize();

		// 更新
		public abstract void UpdateScene();

		// 破棄
		public abstract void Destroy();

		// アルファ値が変更できるコンポーネントを取得
		public abstract CanvasGroup GetCanvasGroup();

		// フェード
		public abstract Tweener Fade(float endValue, float duration);

		// アクティブ状態を切り替え
		public abstract void SetActive(bool flag);

		// アクティブ状態を取得
		public abstract bool GetActive();
	}
}
