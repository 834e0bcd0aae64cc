/*
 * Connects the map screen to the SceneBase lifecycle. Create builds a MapController under the
 * scene prefab parent and loads the sprite sets the map uses. Every other override forwards to
 * that controller, its GameObject or its CanvasGroup. Create must run first, because the
 * controller field is only assigned there.
 */
using CaltaDex;
using CaltaDex.AdvSystem;
using DG.Tweening;
using UnityEngine;

namespace Labyrinth
{
    public class MapSceneController : SceneBase
    {

        /// <summary>
        /// マップコントローラインスタンス
        /// </summary>
        private MapController controller;
        public override void Create()
        {
            controller = UIManager.Create<MapController>(SystemUtility_Game.GetScenePrefabParent(), "MapSceneController", string.Empty);

            LoadSprites sprites = new LoadSprites();
            sprites.PopupMenuSprites();
            LoadSpriteTexture.Instance.coomdokoyahageSprite();
            LoadSpriteTexture.Instance.InfoSprite();
            LoadSpriteTexture.Instance.MapSprite();
            LoadSpriteTexture.Instance.IconSprite();
        }
        public override void Initialize()
        {
            controller.Initialize();
        }
        public override void UpdateScene()
        {
            controller.UpdateScene();
        }
        public override void Destroy()
        {
            UnityEngine.Object.Destroy(controller.gameObject);
        }
        public override CanvasGroup GetCanvasGroup()
        {
            return controller.GetComponent<CanvasGroup>();
        }
        public override Tweener Fade(float endValue, float duration)
        {
            CanvasGroup group = controller.GetComponent<CanvasGroup>();
            // A fade to 1 or to 0 first snaps alpha to the opposite end, so the tween always
            // covers the full range. For example, Fade(1, 0.5f) sets alpha to 0 and then tweens to
            // 1 over half a second. Any other end value starts from the current alpha.
            if (endValue == 1)
            {
                group.alpha = 0;
            }
            else if (endValue == 0)
            {
                group.alpha = 1;
            }
            return group.DOFade(endValue, duration);
        }
        public override void SetActive(bool flag)
        {
            controller.gameObject.SetActive(flag);
        }
        public override bool GetActive()
        {
            return controller.gameObject.activeSelf;
        }
    }
}
