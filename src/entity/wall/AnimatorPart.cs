/*
 * Animates one sprite piece of an entity. It keeps the requested animation, the current and
 * previous frame, the current and previous playback description, and dirty flags that mark what
 * changed. The methods fit a cycle: CanGetSpriteAnimationRequest checks that the part is active,
 * due and has an animation type; GetSpriteAnimationRequest copies its state into a buffer;
 * ApplySpriteInfo sets the sprite and description; and ShiftFrame advances the frame and schedules
 * the next request. Facing changes and frame resets clear the timer so the sprite is recalculated
 * on the next check.
 */
namespace jalnemex.strategy.entity.wall
{
    using global::core.spriteanimations;
    using jalnemex.core.ui;
    using extensions = jalnemex.core.extensions.StringExtensions;
    using services;
    using UnityEngine;

    public class AnimatorPart : ISortingOrderView
    {
        /// <summary>
        /// When this is false, sorting updates and sprite requests are skipped.
        /// </summary>
        protected bool Active;
        protected AnimationRequest AnimationRequest;
        protected int CurrentPositionInPattern;

        protected int ThisFrame;
        protected int LastFrame;

        protected AnimationPlaybackDescription CurrentPlaybackDescription;
        protected AnimationPlaybackDescription LastPlaybackDescription;


        /// <summary>
        /// Holds the Time.time after which the next sprite request is allowed; setting it to zero
        /// makes the part due at once.
        /// </summary>
        protected float NextRequest;

        /// <summary>
        /// Only PingPong playback reads this; ShiftFrame resets it to Forward for every other
        /// playback type.
        /// </summary>
        protected FrameDirection PlaybackDirection = FrameDirection.Forward;

        protected enum FrameDirection
        {
            Forward,
            Backward
        }

        public SpriteRenderer Renderer;
        public Vector2 Forward { get; protected set; }
        public Transform Transform;

        public AnimatorPartType Type;
        public string SpriteSubPath;
        public string Host;
        public int HostOffset;
        public string Key;
        public int KeyIndex;

        public bool IsFrameDirty { get; protected set; }
        public bool IsDescriptionDirty { get; protected set; }

        public AnimatorPart()
        {
            IsFrameDirty = true;
            IsDescriptionDirty = true;
        }

        ///////////////////////////////////////////////////////
        /// ISortingOrderView, AnimationPlaybackDescription
        ///////////////////////////////////////////////////////
        public int SortingOrder { get; set; }
        /// <summary>
        /// Only a change of AnimationType replaces the description, so a new description of the
        /// same type with other frame counts or timing is ignored. The replaced description is kept
        /// as the last one.
        /// </summary>
        public void SetDescription(AnimationPlaybackDescription description)
        {
            if (description.AnimationType != CurrentPlaybackDescription.AnimationType)
            {
                LastPlaybackDescription = CurrentPlaybackDescription;
                CurrentPlaybackDescription = description;

                IsDescriptionDirty = true;
                IsFrameDirty = true;
            }
        }

        public AnimationPlaybackDescription GetCurrentDescription()
        {
            return CurrentPlaybackDescription;
        }

        public AnimationPlaybackDescription GetLastDescription()
        {
            return LastPlaybackDescription;
        }

        /// <summary>
        /// Passing force marks the frame dirty even when the index is unchanged, which
        /// ForceSpriteRecalculate relies on to redraw frame 0.
        /// </summary>
        public void SetFrame(int frame, bool force = false)
        {
            if (ThisFrame != frame || force)
            {
                LastFrame = ThisFrame;
                ThisFrame = frame;
                IsFrameDirty = true;
            }
        }

        public int GetCurrentFrame()
        {
            return ThisFrame;
        }

        public int GetLastFrame()
        {
            return LastFrame;
        }

        public void ClearDescriptionDirty()
        {
            IsDescriptionDirty = false;
        }

        public void ClearFrameDirty()
        {
            IsFrameDirty = false;
        }

        /// <summary>
        /// Turns of 3 degrees or less keep the old facing; for example, going from (1,0) to a
        /// vector 2 degrees off changes nothing. The zero check is needed because Vector2.Angle
        /// returns 0 when one vector is zero, so without it the first direction would never be
        /// stored.
        /// </summary>
        public void SetForward(Vector2 forward)
        {
            var angle = Vector2.Angle(Forward, forward);
            if (angle > 3f || Forward == Vector2.zero)
            {
                Forward = forward;
                NextRequest = 0f;
            }
        }

        public void SetSortingOrder(SortingOrderService service, int order)
        {
            if (!Active)
                return;

            // The part's current SortingOrder is passed as the order to clear. Wall left and right
            // sides are drawn one step below the requested order, so 10 becomes 9.
            var clearOrder = SortingOrder;
            switch (Type)
            {
                case AnimatorPartType.WallLeftSide:
                    order -= 1;
                    break;
                case AnimatorPartType.WallRightSide:
                    order -= 1;
                    break;
            }
            service.UpdateSortingOrder(order, clearOrder, Transform);
            service.UpdateSpriteRendererSortingOrder(order, clearOrder, Renderer);
        }

        public void SetAnimationRequest(AnimationRequest request, bool force)
        {
            var shouldReset = ShouldResetFrames(request);
            if (shouldReset)
                ForceSpriteRecalculate();

            AnimationRequest = request;
        }

        public void ForceSpriteRecalculate()
        {
            SetFrame(0, true);
            NextRequest = 0f;
        }

        /// <summary>
        /// Frames restart when no description has been applied yet, when the animation type
        /// changes, or for every Once request, so a one-shot plays from its start. A repeated Loop
        /// or PingPong request of the same type keeps its current frame.
        /// </summary>
        private bool ShouldResetFrames(AnimationRequest request)
        {
            if (CurrentPlaybackDescription.Equals(default(AnimationPlaybackDescription)))
                return true;
            if (CurrentPlaybackDescription.AnimationType != request.AnimationType)
                return true;
            if (request.AnimationPlaybackType == AnimationPlaybackType.Once)
                return true;
            return false;
        }

        public AnimationRequest GetAnimationRequest()
        {
            return AnimationRequest;
        }

        /// <summary>
        /// The part is due only when Time.time is strictly later than NextRequest and an animation
        /// type is set, so a part that was never given a request is never due.
        /// </summary>
        public bool CanGetSpriteAnimationRequest()
        {
            if (!Active)
                return false;

            if (!(Time.time > NextRequest))
                return false;

            if (extensions.IsNullOrEmpty(AnimationRequest.AnimationType))
                return false;

            return true;
        }

        /// <summary>
        /// Fills the caller's buffer instead of allocating, and always returns true.
        /// </summary>
        public bool GetSpriteAnimationRequest(SpriteAnimationRequest buffer)
        {
            buffer.AnimationType = AnimationRequest.AnimationType;
            buffer.Forward = Forward;
            buffer.Frame = ThisFrame;
            buffer.Host = Host;
            buffer.Key = Key;
            buffer.HostOffset = HostOffset;
            buffer.KeyIndex = KeyIndex;
            return true;
        }

        /// <summary>
        /// The renderer may be missing; in that case only the description is updated.
        /// </summary>
        public void ApplySpriteInfo(SpriteInfo itemSpriteInfo)
        {
            if (Renderer != null)
            {
                Renderer.sprite = itemSpriteInfo.Main;
                Renderer.flipX = itemSpriteInfo.FlipX;
            }

            SetDescription(itemSpriteInfo.PlaybackDescription);
        }

        public void ShiftFrame()
        {
            switch (CurrentPlaybackDescription.PlaybackType)
            {
                case AnimationPlaybackType.None:
                case AnimationPlaybackType.Loop:
                case AnimationPlaybackType.Once:
                    PlaybackDirection = FrameDirection.Forward;
                    break;

                case AnimationPlaybackType.PingPong:
                    break;
            }

            var frames = CurrentPlaybackDescription.Frames;
            // Each frame lasts the clip time split across its frames, so 1 s over 4 frames gives
            // 0.25 s. With 0 or 1 frame the delay is float.MaxValue, so the part is not due again
            // until NextRequest is reset.
            var time = frames > 1 ? CurrentPlaybackDescription.Time / frames : float.MaxValue;

            NextRequest = Time.time + time;
            // Using >= also treats any index beyond the end as the last frame.
            bool isLastFrame = ThisFrame >= (frames - 1);
            // A playback type of None leaves the frame untouched; only NextRequest moves.
            switch (CurrentPlaybackDescription.PlaybackType)
            {
                // Loop wraps to frame 0 after the last frame, while Once stays on its last frame.
                case AnimationPlaybackType.Loop:
                    SetFrame(isLastFrame ? 0 : ThisFrame + 1);
                    break;

                case AnimationPlaybackType.Once:
                    SetFrame(isLastFrame ? ThisFrame : ThisFrame + 1);
                    break;

                // PingPong bounces at both ends: with 3 frames it runs 0, 1, 2, 1, 0, 1, 2.
                case AnimationPlaybackType.PingPong:
                    switch (PlaybackDirection)
                    {
                        case FrameDirection.Forward:
                            if (isLastFrame)
                            {
                                PlaybackDirection = FrameDirection.Backward;
                                SetFrame(ThisFrame - 1);
                            }
                            else
                            {
                                SetFrame(ThisFrame + 1);
                            }
                            break;

                        case FrameDirection.Backward:
                            if (ThisFrame <= 0)
                            {
                                PlaybackDirection = FrameDirection.Forward;
                                SetFrame(ThisFrame + 1);
                            }
                            else
                            {
                                SetFrame(ThisFrame - 1);
                            }
                            break;
                    }
                    break;
            }
        }

        public bool GetActive()
        {
            return Active;
        }

        /// <summary>
        /// Deactivating also drops the sprite, so a reactivated part shows nothing until a new
        /// sprite is applied.
        /// </summary>
        public void SetActive(bool value)
        {
            Active = value;
            Renderer.gameObject.TrySetActive(value);
            if (!value)
                Renderer.sprite = null;
        }
    }
}
