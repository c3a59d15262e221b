/*
 * Drives the look of a wall piece made of a pole and two side pieces, each drawn by its own sprite
 * renderers, with an optional shadow renderer for each. SetSortingOrder gives the pole the order
 * it is passed and gives both sides one less, sending 200 to the service for the main sprites and
 * 150 for the shadows. Visibility works at two levels: SetSideVisibility turns the whole side
 * GameObjects on or off, while SetVisibility only flips the renderers' enabled flags.
 * ReplaceBuildingSprites hides both sides and shows a single sprite on the first pole renderer.
 */
using jalnemex.strategy.services;
using UnityEngine;

namespace jalnemex.strategy.entity.wall
{
    public class WallView : BuildingView, IOrderedWallView, ISortingOrderView
    {
        /// <summary>
        /// The side roots are switched by SetSideVisibility, so a side can be hidden even while its
        /// renderers are still enabled.
        /// </summary>
        [SerializeField]
        private GameObject _leftSide, _rightSide;
        [SerializeField]
        private SpriteRenderer[] _poleSpriteRenderers;
        [SerializeField]
        private SpriteRenderer[] _leftSideSpriteRenderers;
        [SerializeField]
        private SpriteRenderer[] _rightSideSpriteRenderers;
        /// <summary>
        /// The shadow renderers are optional, and SetSortingOrder skips any that is null.
        /// </summary>
        [SerializeField]
        public SpriteRenderer _rightSideShadowSpriteRenderer;
        [SerializeField]
        public SpriteRenderer _leftSideShadowSpriteRenderer;
        [SerializeField]
        public SpriteRenderer _poleSideShadowSpriteRenderer;

        public SpriteRenderer[] PoleSpriteRenderers
        {
            get
            {
                return _poleSpriteRenderers;
            }
        }
        public SpriteRenderer[] LeftSideSpriteRenderers
        {
            get
            {
                return _leftSideSpriteRenderers;
            }
        }
        public SpriteRenderer[] RightSideSpriteRenderers
        {
            get
            {
                return _rightSideSpriteRenderers;
            }
        }
        /// <summary>
        /// Holds the last order passed to SetSortingOrder.
        /// </summary>
        public int SortingOrder { get; set; }

        /// <summary>
        /// With order 10, every side renderer and side shadow gets 9 and the pole renderers and
        /// pole shadow get 10. Each renderer gets both a transform update and a renderer update.
        /// Array elements are used without null checks, so every slot of the three arrays must be
        /// assigned.
        /// </summary>
        public void SetSortingOrder(SortingOrderService service, int order)
        {
            SortingOrder = order;
            for (int i = 0; i < _rightSideSpriteRenderers.Length; i++)
            {
                var spriteRenderer = _rightSideSpriteRenderers[i];
                service.UpdateSortingOrder(order - 1, 200, spriteRenderer.transform);
                service.UpdateSpriteRendererSortingOrder(order - 1, 200, spriteRenderer);
            }

            for (int i = 0; i < _leftSideSpriteRenderers.Length; i++)
            {
                var spriteRenderer = _leftSideSpriteRenderers[i];
                service.UpdateSortingOrder(order - 1, 200, spriteRenderer.transform);
                service.UpdateSpriteRendererSortingOrder(order - 1, 200, spriteRenderer);
            }

            for (int i = 0; i < _poleSpriteRenderers.Length; i++)
            {
                var spriteRenderer = _poleSpriteRenderers[i];
                service.UpdateSortingOrder(order, 200, spriteRenderer.transform);
                service.UpdateSpriteRendererSortingOrder(order, 200, spriteRenderer);
            }

            // Shadows pass 150 where the sprite loops pass 200, and they keep the same order
            // split: the sides get order - 1 and the pole gets order.
            if (_rightSideShadowSpriteRenderer != null)
            {
                service.UpdateSpriteRendererSortingOrder(order - 1, 150,
                    _rightSideShadowSpriteRenderer);
                service.UpdateSortingOrder(order - 1, 150,
                    _rightSideShadowSpriteRenderer.transform);
            }

            if (_leftSideShadowSpriteRenderer != null)
            {
                service.UpdateSpriteRendererSortingOrder(order - 1, 150,
                    _leftSideShadowSpriteRenderer);
                service.UpdateSortingOrder(order - 1, 150,
                    _leftSideShadowSpriteRenderer.transform);
            }

            if (_poleSideShadowSpriteRenderer != null)
            {
                service.UpdateSpriteRendererSortingOrder(order, 150,
                    _poleSideShadowSpriteRenderer);
                service.UpdateSortingOrder(order, 150,
                    _poleSideShadowSpriteRenderer.transform);
            }
        }

        public void SetSideVisibility(bool leftIsOn, bool rightIsOn)
        {
            _leftSide.SetActive(leftIsOn);
            _rightSide.SetActive(rightIsOn);
        }

        /// <summary>
        /// Only the pole is tinted. A value of 0.5 gives Color(0.5, 0.5, 0.5), and the
        /// three-argument constructor leaves alpha at 1. Null pole slots are skipped.
        /// </summary>
        public override void UpdateEntityRGB(float value)
        {
            for (int i = 0; i < _poleSpriteRenderers.Length; i++)
            {
                if (_poleSpriteRenderers[i] != null)
                {
                    _poleSpriteRenderers[i].color = new Color(value, value, value);
                }
            }
        }

        /// <summary>
        /// Shadows and the active state of the side objects are left unchanged here.
        /// </summary>
        public override void SetVisibility(bool isVisible)
        {
            for (int i = 0; i < _rightSideSpriteRenderers.Length; i++)
            {
                _rightSideSpriteRenderers[i].enabled = isVisible;
            }

            for (int i = 0; i < _leftSideSpriteRenderers.Length; i++)
            {
                _leftSideSpriteRenderers[i].enabled = isVisible;
            }

            for (int i = 0; i < _poleSpriteRenderers.Length; i++)
            {
                _poleSpriteRenderers[i].enabled = isVisible;
            }
        }

        /// <summary>
        /// Only the first pole renderer gets the new sprite, and any other pole renderers keep
        /// theirs. At least one pole renderer must exist.
        /// </summary>
        public override void ReplaceBuildingSprites(Sprite spriteOpaqueSprite)
        {
            // hide the wall sides
            SetSideVisibility(false, false);
            _poleSpriteRenderers[0].sprite = spriteOpaqueSprite;
        }

        /// <summary>
        /// Walls have no animations to stop, so this override does nothing.
        /// </summary>
        public override void HideAnimations() { }
    }
}
