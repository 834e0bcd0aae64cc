/*
 * Wraps the battle screen as a scene. Create builds a BattleController from the prefab and loads
 * the popup menu, info, icon and battle sprites. Every later call, such as initialize, per-frame
 * update, destroy, fade and active state, is forwarded to that controller or its GameObject, so
 * Create must run before any of them.
 */
using UnityEngine;
using CaltaDex.AdvSystem;
using DG.Tweening;

namespace Labyrinth
{
	public class BattleSceneController : SceneBase
	{
		BattleController controller; // シーンコントローラ
		// シーン作成
		public override void Create()
		{
			controller = UIManager.Create<BattleController>(CaltaDex.SystemUtility_Game.GetScenePrefabParent(), "BattleSceneController");
			new LoadSprites().PopupMenuSprites();
			//情報画面系UIを画像から取得
			LoadSpriteTexture.Instance.InfoSprite();
			LoadSpriteTexture.Instance.IconSprite();
			LoadSpriteTexture.Instance.BattleSprite();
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
			// When fading in to 1 the alpha is first reset to 0, and when fading out to 0 it is
			// first set to 1, so the tween covers the full range. Any other end value fades from
			// the current alpha.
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
