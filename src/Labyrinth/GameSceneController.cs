/*
 * Wraps the game screen as a scene. Create builds a GemeController from the prefab and loads only
 * the popup menu sprites. Initialize, update, destroy, fade and active-state calls are forwarded
 * to that controller or its GameObject, so Create must come first.
 */
using UnityEngine;
using CaltaDex.AdvSystem;
using DG.Tweening;

namespace Labyrinth
{
	// ゲーム画面
	public class GameSceneController : SceneBase
	{
		GemeController controller;// シーンコントローラー
		// シーン作成
		public override void Create()
		{
			controller = UIManager.Create<GemeController>(CaltaDex.SystemUtility_Game.GetScenePrefabParent(), "GameSceneController");
			new LoadSprites().PopupMenuSprites();

		}
		// 初期化
		public override void Initialize()
		{
			controller.Initialize();
		}
		// 更新
		public override void UpdateScene()
		{
			controller.UpdateScene();
		}
		// 破棄
		public override void Destroy()
		{
			Object.Destroy(controller.gameObject);
		}
		// アルファ値が変更できるコンポーネントを取得
		public override CanvasGroup GetCanvasGroup(){
			return controller.GetComponent<CanvasGroup>();
		}
		// フェード
		public override Tweener Fade(float endValue, float duration){
			CanvasGroup canvasGroup = controller.GetComponent<CanvasGroup>();
			// Fading to 1 starts from alpha 0, and fading to 0 starts from alpha 1. Other targets
			// start from the current alpha.
			if (endValue == 1.0f) {
				canvasGroup.alpha = 0.0f;
			} else if (endValue == 0.0f) {
				canvasGroup.alpha = 1.0f;
			}
			return DOTweenModuleUI.DOFade(canvasGroup, endValue, duration);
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
