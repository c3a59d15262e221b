/*
 * Drives an active defence building's sprite animation. The view holds the current request, frame
 * and next switch time, reports them through GetSpriteAnimationRequest, and takes back sprites and
 * the advanced frame through ApplySpriteInfo. SetAnimationRequest restarts that cycle. Unit views
 * can be attached, and on destruction the view unregisters from its mediator.
 */
using System;
using System.Collections.Generic;
using core.spriteanimations;
using jalnemex.core;
using jalnemex.strategy.army;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.defence;
using jalnemex.strategy.scene.homesite;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.entity.defence {
    public class ActiveDefenceView : EntityView, ISpriteAnimator, IHaveID {
        public AnimationRequest AnimationRequest;
        public int CurrentAnimationFrame;
        public EntityType EntityType;
        public Vector2 Forward;
        public int LastAngle;
        public DateTime NextSwitchTime;
        public int TargetAngle;

        /// <summary>
        /// Units stays null until the first unit view is pushed.
        /// </summary>
        public List<UnitInstanceView> Units;
        public int Level;
        public Vector2 SetForwardVector;

        public int ID { get; set; }
        public ActiveDefenceSetView Mediator { get; set; }
        /// <summary>
        /// A request of the same type is ignored unless it is forced or its playback is Once, so a
        /// loop is not restarted while a one-shot replays. Frame 0 and DateTime.MinValue start the
        /// new animation at its first frame.
        /// </summary>
        public void SetAnimationRequest(AnimationRequest request, bool force) {
            if (force || AnimationRequest.AnimationType != request.AnimationType || request.AnimationPlaybackType == AnimationPlaybackType.Once) {
                AnimationRequest = request;
                NextSwitchTime = DateTime.MinValue;
                CurrentAnimationFrame = 0;
            }
        }

        public AnimationRequest GetAnimationRequest() {
            return AnimationRequest;
        }

        public void GetSpriteAnimationRequest(SpriteAnimationRequest buffer) {
            buffer.AnimationAddress = new AnimationAddress {
                    AnimationType = AnimationRequest.AnimationType, EntityType = EntityType, Level = Level,
            };
            buffer.Forward = Forward;
            buffer.Frame = CurrentAnimationFrame;
            buffer.NextSwitchTime = NextSwitchTime;
            buffer.PlaybackType = AnimationRequest.AnimationPlaybackType;
            buffer.NeedsDomain = NeedsDomain();
        }

        /// <summary>
        /// Every entity type except TeslaTower also shows a domain sprite on the building renderer.
        /// </summary>
        private bool NeedsDomain() {
            return EntityType != EntityType.TeslaTower;
        }

        /// <summary>
        /// NoChanges leaves the frame and switch time as they were. Null renderers are skipped, and
        /// values are assigned only when they differ.
        /// </summary>
        public void ApplySpriteInfo(SpriteInfo itemSpriteInfo) {
            if (itemSpriteInfo.NoChanges) {
                return;
            }

            foreach (var item in AnimatorSpriteRenderers) {
                if (item != null) {
                    if (item.sprite != itemSpriteInfo.Main) {
                        item.sprite = itemSpriteInfo.Main;
                    }

                    if (item.flipX != itemSpriteInfo.FlipX) {
                        item.flipX = itemSpriteInfo.FlipX;
                    }
                }
            }

            if (NeedsDomain() && BuildingSpriteRenderer != null) {
                if (BuildingSpriteRenderer.sprite != itemSpriteInfo.Domain) {
                    BuildingSpriteRenderer.sprite = itemSpriteInfo.Domain;
                }
            }

            // Storing these advances the animation for the next GetSpriteAnimationRequest.
            NextSwitchTime = itemSpriteInfo.NextSwitchTime;
            CurrentAnimationFrame = itemSpriteInfo.NextFrame;
        }
        
        public void PushSubView(UnitInstanceView unitInstanceView) {
            if (Units == null) {
                Units = new List<UnitInstanceView>();
            }
            Units.Add(unitInstanceView);
        }

        /// <summary>
        /// Mediator must be set before the object is destroyed, or this throws.
        /// </summary>
        private void OnDestroy() {
            Mediator.RemoveActiveDefenceView(this);
        }
    }
}
