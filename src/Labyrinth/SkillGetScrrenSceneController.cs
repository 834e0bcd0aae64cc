using CaltaDex;
using CaltaDex.AdvSystem;
using DG.Tweening;
using UnityEngine;

namespace Labyrinth
{
	/// <summary>
	/// スキル獲得画面: wraps SkillGetScrrenController as BattleSceneController wraps BattleController.
	/// </summary>
	public class SkillGetScrrenSceneController : SceneBase
	{
		SkillGetScrrenController controller; // シーンコントローラ

		// シーン作成
		public override void Create()
		{
			controller = UIManager.Create<SkillGetScrrenController>(SystemUtility_Game.GetScenePrefabParent(), "SkillGetScrrenSceneController");
		}

		// 初期化
		public override void Initialize()
		{
			controller.Initialize();
		}

		// 更新 (the screen waits for its button)
		public override void UpdateScene()
		{
		}

		// 破棄
		public override void Destroy()
		{
			Object.Destroy(controller.gameObject);
		}

		// アルファ値が変更できるコンポーネントを取得
		public override CanvasGroup GetCanvasGroup()
		{
			return controller.GetComponent<CanvasGroup>();
		}

		// フェード
		public override Tweener Fade(float endValue, float duration)
		{
			CanvasGroup canvasGroup = controller.GetComponent<CanvasGroup>();
			canvasGroup.alpha = endValue == 1.0f ? 0.0f : 1.0f;
			return canvasGroup.DOFade(endValue, duration);
		}

		// アクティブ状態を切り替え
		public override void SetActive(bool flag)
		{
			controller.gameObject.SetActive(flag);
		}

		// アクティブ状態を取得
		public override bool GetActive()
		{
			return controller.gameObject.activeSelf;
		}
	}
}
