/*
 * A building view that stacks its sprite renderers at one shared base sorting order plus a fixed
 * offset per layer, and switches their visibility and grey tint. Awake builds the animator
 * renderer array from the animator transforms and finds the level badge renderer. SetSortingOrder
 * passes each present renderer to SortingOrderService with its offset: carpet 0, sand 5, shadow
 * 150, building 200, level 205 and animators 235. It also stores the service and the base order,
 * which ReplaceBuildingSprites reuses, so ReplaceBuildingSprites relies on an earlier
 * SetSortingOrder call with a non-null service.
 */
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using jalnemex.strategy.services;

namespace jalnemex.strategy.entity
{
    public class EntityView : BuildingView, IOrderedBuildingView, ISortingOrderView, IOrderedAnimatorView
    {
        [Header("Building Sprite Renderer")]
        public SpriteRenderer _buildingSpriteRenderer;
        [Header("Carpet Sprite Renderer")]
        public SpriteRenderer _carpetSpriteRenderer;
        [Header("Sand Sprite Renderer")]
        public SpriteRenderer _sandSpriteRenderer;
        [Header("Shadow")]
        public SpriteRenderer _shadowSpriteRenderer;
        [Header("Animation")]
        [SerializeField]
        public Transform[] _animatorTransforms;
        /// <summary>
        /// Awake overwrites this with one entry per animator transform at the same index. An entry
        /// stays null where the transform is null or has no SpriteRenderer, so every loop over it
        /// checks for null.
        /// </summary>
        public SpriteRenderer[] _animatorSpriteRenderers;
        [Header("Level")]
        [SerializeField]
        public TextMeshPro _levelText;
        [SerializeField]
        public Transform _levelTransform;
        
        /// <summary>
        /// Set in Awake only when _levelTransform carries a SpriteRenderer. While it is null,
        /// SetSortingOrder skips both the level badge and the level text.
        /// </summary>
        private SpriteRenderer _levelBaseRenderer;
        
        //services
        private SortingOrderService service;

        public SpriteRenderer BuildingSpriteRenderer
        {
            get
            {
                return _buildingSpriteRenderer;
            }
        }

        public SpriteRenderer CarpetSpriteRenderer
        {
            get
            {
                return _carpetSpriteRenderer;
            }
        }

        public SpriteRenderer SandSpriteRenderer
        {
            get
            {
                return _sandSpriteRenderer;
            }
        }

        public SpriteRenderer[] AnimatorSpriteRenderers
        {
            get
            {
                return _animatorSpriteRenderers;
            }
        }


        public SpriteRenderer LevelSpriteRenderer
        {
            get
            {
                return _levelBaseRenderer;
            }
        }


        public TextMeshPro LevelTextField
        {
            get
            {
                return _levelText;
            }
        }

        /// <summary>
        /// The base order from the last SetSortingOrder call. Each layer is sorted by passing this
        /// base together with its own offset.
        /// </summary>
        public int SortingOrder { get; set; }

        /// <summary>
        /// A null service returns at once and leaves SortingOrder and the stored service unchanged.
        /// Otherwise each present renderer gets both its renderer order and its transform updated
        /// with the same offset. The offsets keep the layers in a fixed stack: carpet at 0 is
        /// lowest, then sand at 5, shadow at 150, building at 200 and level at 205, with animators
        /// at 235 drawn over the building and the badge.
        /// </summary>
        public virtual void SetSortingOrder(SortingOrderService service, int order)
        {
            if(service == null)
            {
                return;
            }
            this.service = service;
            SortingOrder = order;
            if (_carpetSpriteRenderer != null)
            {
                service.UpdateSortingOrder(
                order,
                0,
                _carpetSpriteRenderer.transform);
                service.UpdateSpriteRendererSortingOrder(
                    order,
                    0,
                    _carpetSpriteRenderer);
            }
            if (_sandSpriteRenderer != null)
            {
                service.UpdateSpriteRendererSortingOrder(
                    order,
                    5,
                    this._sandSpriteRenderer);
                service.UpdateSortingOrder(
                    order,
                    5,
                    _sandSpriteRenderer.transform);
            }
            if (_shadowSpriteRenderer != null)
            {
                service.UpdateSpriteRendererSortingOrder(
                    order,
                    150,
                    this._shadowSpriteRenderer);
                service.UpdateSortingOrder(
                    order,
                    150,
                    _shadowSpriteRenderer.transform);
            }
            if (_buildingSpriteRenderer != null)
            {
                service.UpdateSpriteRendererSortingOrder(
                    order,
                    200,
                    this._buildingSpriteRenderer);
                service.UpdateSortingOrder(
                    order,
                    200,
                    _buildingSpriteRenderer.transform);
            }
            // The array is the one built in Awake, so its length matches _animatorTransforms; null
            // entries are skipped.
            for (int i = 0; i < this._animatorSpriteRenderers.Length; i++)
            {
                SpriteRenderer renderer = this._animatorSpriteRenderers[i];
                if (renderer != null)
                {
                    service.UpdateSpriteRendererSortingOrder(
                        order,
                        235,
                        renderer);
                    service.UpdateSortingOrder(
                        order,
                        235,
                        renderer.transform);
                }
            }
            // The level text is sorted at the same offset 205 as its base renderer, and only when
            // that base renderer exists.
            if (this._levelBaseRenderer != null)
            {
                service.UpdateSpriteRendererSortingOrder(
                    order,
                    205,
                    _levelBaseRenderer);
                service.UpdateSortingOrder(
                    order,
                    205,
                    _levelBaseRenderer.transform);
                service.UpdateSortingOrder(
                    order,
                    205,
                    _levelText);
            }
        }

        /// <summary>
        /// Replaces any serialized animator renderer array, so its indices follow
        /// _animatorTransforms even when some transforms are missing.
        /// </summary>
        protected override void Awake()
        {
            this._animatorSpriteRenderers = new SpriteRenderer[this._animatorTransforms.Length];
            for (int i = 0; i < this._animatorTransforms.Length; i++)
            {
                if (this._animatorTransforms[i] != null)
                {
                    this._animatorSpriteRenderers[i] = this._animatorTransforms[i].GetComponent<SpriteRenderer>();
                }
            }
            if (this._levelTransform != null)
            {
                SpriteRenderer renderer = this._levelTransform.GetComponent<SpriteRenderer>();
                if (renderer != null)
                {
                    this._levelBaseRenderer = renderer;
                }
            }
        }
        
        /// <summary>
        /// Swaps in a new sprite and re-sorts it at the building offset of 200. This keeps it above
        /// the shadow offset of 150 and the sand offset of 5, using the base from the last
        /// SetSortingOrder call.
        /// </summary>
        public override void ReplaceBuildingSprites(Sprite spriteOpaqueSprite)
        {
            int order = 200;
            if (this._buildingSpriteRenderer != null)
            {
                this._buildingSpriteRenderer.sprite = spriteOpaqueSprite;
                this.service.UpdateSpriteRendererSortingOrder(SortingOrder, order, this._buildingSpriteRenderer);
                this.service.UpdateSortingOrder(SortingOrder, order, this._buildingSpriteRenderer.transform);
            }
        }

        /// <summary>
        /// Disables the animator renderers and also deactivates their GameObjects. SetVisibility
        /// turns the renderers back on but does not reactivate these GameObjects.
        /// </summary>
        public override void HideAnimations()
        {
            for (int i = 0; i < this._animatorSpriteRenderers.Length; i++)
            {
                if (this._animatorSpriteRenderers[i] != null)
                {
                    this._animatorSpriteRenderers[i].enabled = false;
                }
            }
            for (int i = 0; i < this._animatorTransforms.Length; i++)
            {
                if (this._animatorTransforms[i] != null)
                {
                    this._animatorTransforms[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The sand renderer is left as it is. The level badge is switched by activating its
        /// GameObject rather than a renderer.
        /// </summary>
        public override void SetVisibility(bool isVisible)
        {
            for (int i = 0; i < this._animatorSpriteRenderers.Length; i++)
            {
                if (this._animatorSpriteRenderers[i] != null)
                {
                    this._animatorSpriteRenderers[i].enabled = isVisible;
                }
            }
            if (this._carpetSpriteRenderer != null)
            {
                this._carpetSpriteRenderer.enabled = isVisible;
            }
            if (this._buildingSpriteRenderer != null)
            {
                this._buildingSpriteRenderer.enabled = isVisible;
            }
            if (this._shadowSpriteRenderer != null)
            {
                this._shadowSpriteRenderer.enabled = isVisible;
            }
            if (this._levelTransform != null)
            {
                this._levelTransform.gameObject.SetActive(isVisible);
            }
        }

        /// <summary>
        /// A null text field is skipped. Otherwise the level is shown as plain digits, so 3 becomes
        /// "3".
        /// </summary>
        public void SetLevel(int level)
        {
            if (_levelText != null)
            {
                this._levelText.text = level.ToString();
            }
        }
        
        /// <summary>
        /// The three-argument Color sets alpha to 1, so this only darkens or lightens the building
        /// and the animators. For example, 0.5 halves each channel the sprite is multiplied by.
        /// Carpet, sand and shadow keep their colour.
        /// </summary>
        public override void UpdateEntityRGB(float value)
        {
            if (this._buildingSpriteRenderer != null)
            {
                this._buildingSpriteRenderer.color = new Color(value, value, value);
            }
            for (int i = 0; i < this._animatorSpriteRenderers.Length; i++)
            {
                if (this._animatorSpriteRenderers[i] != null)
                {
                    this._animatorSpriteRenderers[i].color = new Color(value, value, value);
                }
            }
        }

    }
}
