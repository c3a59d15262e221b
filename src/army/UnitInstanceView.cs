/*
 * Keeps the sprite-animation state of one unit view and wraps its pooled Unity object. It finds
 * the child renderers named "Sprite", "SpriteAlpha" and "Shadow". It holds the current animation
 * request, frame, next switch time and last direction. GetSpriteAnimationRequest copies that state
 * into a caller's buffer, and ApplySpriteInfo stores the resulting sprite, frame, time and
 * direction back.
 */
using UnityEngine;
using jalnemex.core;
using jalnemex.core.pools;
using jalnemex.strategy.entity;
using System.Collections.Generic;
using core.spriteanimations;
using System;
using System.Linq;

namespace jalnemex.strategy.army
{
    public class UnitInstanceView : IHaveID, IHaveEntityID, ISpriteAnimator
    {
        protected global::core.spriteanimations.AnimationRequest AnimationRequest;
        public int CurrentAnimationFrame;
        protected global::core.spriteanimations.AnimationDirection LastAnimationDirection;

        /// <summary>
        /// Entity types for which GetSpriteAnimationRequest sets NeedsDomain to true, compared with
        /// EntityTypeEqualityComparer.
        /// </summary>
        protected HashSet<EntityType> DomainEntityTypes = new HashSet<EntityType>(EntityTypeEqualityComparer.Default)
        {
            EntityType.Turret,
            EntityType.AirDefence,
            EntityType.RocketLauncher
        };

        public PooledUnityObject PooledUnityObject;

        public GameObject ViewGameObject
        {
            get { return PooledUnityObject.AsGameObject(); }
        }

        public int Level;

        public int EntityId { get; set; }

        public int ID { get; set; }

        public EntityType EntityType { get; set; }

        public Vector2 Forward { get; set; }

        public DateTime NextSwitchTime { get; set; }

        /// <summary>
        /// Appends the main and alpha renderers when present, without clearing the buffer first.
        /// Returns true if at least one was found.
        /// </summary>
        public bool GetAnimatorSpriteRenderers(IList<SpriteRenderer> buffer)
        {
            SpriteRenderer main = GetMainSpriteRenderer();
            SpriteRenderer alpha = GetAlphaSpriteRenderer();

            if (main != null)
            {
                buffer.Add(main);
            }

            if (alpha != null)
            {
                buffer.Add(alpha);
            }

            // The bool casts use UnityEngine.Object's conversion, which is false for null or
            // destroyed objects.
            return (bool)main || (bool)alpha;
        }

        /// <summary>
        /// Appends the shadow renderer if present and reports whether one was added.
        /// </summary>
        public bool GetShadowSpriteRenderers(IList<SpriteRenderer> buffer)
        {
            SpriteRenderer shadow = GetShadowSpriteRenderer();

            if (shadow != null)
            {
                buffer.Add(shadow);
            }

            return shadow != null;
        }

        /// <summary>
        /// Returns null when the pooled object is null or not ready, when it has no child named
        /// "Sprite", or when that child has no SpriteRenderer.
        /// </summary>
        public SpriteRenderer GetMainSpriteRenderer()
        {
            if (PooledUnityObject.IsNullOrNotReady())
            {
                return null;
            }

            Transform child = PooledUnityObject.GetChild("Sprite");

            if (child == null)
            {
                return null;
            }

            SpriteRenderer main = child.GetComponent<SpriteRenderer>();

            return main;
        }

        /// <summary>
        /// Same lookup as the main renderer, but for the child named "SpriteAlpha".
        /// </summary>
        public SpriteRenderer GetAlphaSpriteRenderer()
        {
            if (PooledUnityObject.IsNullOrNotReady())
            {
                return null;
            }

            Transform child = PooledUnityObject.GetChild("SpriteAlpha");

            if (child == null)
            {
                return null;
            }

            SpriteRenderer alpha = child.GetComponent<SpriteRenderer>();

            return alpha;
        }

        /// <summary>
        /// Same lookup as the main renderer, but for the child named "Shadow".
        /// </summary>
        public SpriteRenderer GetShadowSpriteRenderer()
        {
            if (PooledUnityObject.IsNullOrNotReady())
            {
                return null;
            }

            Transform child = PooledUnityObject.GetChild("Shadow");

            if (child == null)
            {
                return null;
            }

            SpriteRenderer shadow = child.GetComponent<SpriteRenderer>();

            return shadow;
        }
        
        /* --------------------------------- Animations ----------------------------------- */
        
        public void SetAnimationRequest(global::core.spriteanimations.AnimationRequest request, bool force)
        {
            // A request replaces the current one only if its type differs or it plays once.
            // Re-sending the running looping type keeps its frame, while a Once request always
            // restarts at frame 0.
            if (AnimationRequest.AnimationType != request.AnimationType || request.AnimationPlaybackType == AnimationPlaybackType.Once)
            {
                AnimationRequest = request;
                // MinValue lies before any clock reading, so the first frame switch counts as
                // already due.
                NextSwitchTime = DateTime.MinValue;
                CurrentAnimationFrame = 0;
            }
        }

        public global::core.spriteanimations.AnimationRequest GetAnimationRequest()
        {
            return AnimationRequest;
        }

        /// <summary>
        /// Fills the caller's buffer rather than allocating. The animation address combines entity
        /// type, requested animation type and Level.
        /// </summary>
        public void GetSpriteAnimationRequest(SpriteAnimationRequest buffer)
        {
            buffer.AnimationAddress = new AnimationAddress()
            {
                EntityType = EntityType,
                AnimationType = AnimationRequest.AnimationType,
                Level = Level,
            };
            buffer.Forward = Forward;
            buffer.Frame = CurrentAnimationFrame;
            buffer.NextSwitchTime = NextSwitchTime;
            buffer.PlaybackType = AnimationRequest.AnimationPlaybackType;
            buffer.NeedsDomain = DomainEntityTypes.Contains(EntityType);
            buffer.PreviousAnimationDirection = LastAnimationDirection;
        }
        
        /// <summary>
        /// Applies sprite and flip only when the info reports changes. Frame, next switch time and
        /// direction are stored either way.
        /// </summary>
        public void ApplySpriteInfo(SpriteInfo itemSpriteInfo)
        {
            if (!itemSpriteInfo.NoChanges)
            {
                SpriteRenderer main = GetMainSpriteRenderer();

                if (main != null)
                {
                    // Each renderer property is assigned only when it differs from the current
                    // value.
                    if (main.sprite != itemSpriteInfo.Main)
                    {
                        main.sprite = itemSpriteInfo.Main;
                    }

                    if (main.flipX != itemSpriteInfo.FlipX)
                    {
                        main.flipX = itemSpriteInfo.FlipX;
                    }
                }
            }

            CurrentAnimationFrame = itemSpriteInfo.NextFrame;
            NextSwitchTime = itemSpriteInfo.NextSwitchTime;
            LastAnimationDirection = itemSpriteInfo.AnimationDirection;
        }
    }
}
