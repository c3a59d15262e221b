/*
 * Plays the configured ValueTweens on one RectTransform's position, rotation or scale when Execute
 * receives the matching event, and stops on any other event. Play resets the clock and applies the
 * first frame at once; after that, Unity's Update advances time and writes every active tween's
 * value each frame. Playback ends only once elapsed time has reached TweenTime and at least one
 * tween's value has reached its end value. SelectionTween is a separate curve timer that either
 * loops or deactivates when its duration runs out.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.extensions;
using UnityEngine;

namespace jalnemex.core.ui.animations
{
    public class TweenTransformAnimation : BaseUIAnimation
    {
        public string Event; 
        public RectTransform Target;
        public float TweenTime;
        public List<ValueTween> Tweens;
        
        protected float CurrentTime;
        protected float CurrentValue;

        public bool IsPlaying { get; protected set; }

        public override void Execute(string eventType)
        {
            // The event name must match exactly, since plain string equality is used.
            if (eventType == this.Event)
            {
                Play();
            }
            else
            {
                // Any other event halts playback, and the transform keeps whatever values the last
                // frame wrote.
                Stop();
            }
        }

        private void Stop()
        {
            this.IsPlaying = false;
        }
        
        public void Play()
        {
            this.IsPlaying = true;
            CurrentTime = 0;
            
            // Calling Update directly applies normalized time 0 on the same frame, so the target
            // snaps to the start values before the next frame.
            Update();
        }

        public void Update()
        {
            if (!IsPlaying)
            {
                return;
            }

            if (Target == null)
            {
                return;
            }
            
            if (this.Tweens.IsNullOrEmpty())
            {
                return;
            }

            // The normalized time is not clamped, so it can pass 1 on the final frame. For
            // example, TweenTime 0.5 and CurrentTime 0.52 give 1.04, and the curve is sampled
            // there.
            var normalizedTime = CurrentTime / TweenTime;
            var reachedEnd = false;
            for (var index = 0; index < this.Tweens.Count; index++)
            {
                var tween = this.Tweens[index];
                if (!tween.Active)
                {
                    continue;
                }

                var newValue = tween.GetValue(normalizedTime);

                // Components are read fresh for each tween, so tweens on different axes of the
                // same property combine. When two tweens target the same axis, the later one in
                // the list wins.
                var anchoredPosition3D = Target.anchoredPosition3D;
                var localEulerAngles = Target.localEulerAngles;
                var localScale = Target.localScale;
                
                switch (tween.Component)
                {
                    case TransformComponent.PositionX:
                        Target.anchoredPosition3D = new Vector3(newValue, anchoredPosition3D.y, anchoredPosition3D.z);
                        break;
                    case TransformComponent.PositionY:
                        Target.anchoredPosition3D = new Vector3(anchoredPosition3D.x, newValue, anchoredPosition3D.z);
                        break;
                    case TransformComponent.PositionZ:
                        Target.anchoredPosition3D = new Vector3(anchoredPosition3D.x, anchoredPosition3D.y, newValue);
                        break;
                    case TransformComponent.RotationX:
                        Target.localEulerAngles = new Vector3(newValue, localEulerAngles.y, localEulerAngles.z);
                        break;
                    case TransformComponent.RotationY:
                        Target.localEulerAngles = new Vector3(localEulerAngles.x, newValue, localEulerAngles.z);
                        break;
                    case TransformComponent.RotationZ:
                        Target.localEulerAngles = new Vector3(localEulerAngles.x, localEulerAngles.y, newValue);
                        break;
                    case TransformComponent.ScaleX:
                        Target.localScale = new Vector3(newValue, localScale.y, localScale.z);
                        break;
                    case TransformComponent.ScaleY:
                        Target.localScale = new Vector3(localScale.x, newValue, localScale.z);
                        break;
                    case TransformComponent.ScaleZ:
                        Target.localScale = new Vector3(localScale.x, localScale.y, newValue);
                        break;
                    default:
                        // A TransformComponent value not listed above throws, which skips the
                        // remaining tweens and the time advance for this frame.
                        throw new ArgumentOutOfRangeException();
                }

                // An EndValue of 0 or less is treated as a falling tween and a positive one as
                // rising. For example, start 0 and end 1 count as reached once the value is 1 or
                // more, while start 1 and end 0 count as reached at 0 or below.
                var inverse = tween.EndValue <= 0;
                if (inverse)
                {
                    if (newValue <= tween.EndValue)
                    {
                        reachedEnd = true;    
                    }
                }
                else if (newValue >= tween.EndValue)
                {
                    reachedEnd = true;
                }
            }

            // Time advances after the values are written, so each frame shows the pose for the
            // time before its own delta.
            CurrentTime += Time.deltaTime;
            if (CurrentTime >= TweenTime)
            {
                // Any single tween reaching its end is enough. If none has, playback continues
                // past TweenTime and keeps sampling the curves beyond 1.
                if (reachedEnd)
                {
                    Stop();
                }
            }
        }
    }
    
    /// <summary>
    /// A curve timer with no target of its own; callers advance it with AddDeltaTime and read the
    /// curve through GetValue.
    /// </summary>
    [Serializable]
    public class SelectionTween
    {
        public SelectionAnimationType Type;
        
        private float CurrentTime;
        public float Duration;
        public AnimationCurve Curve;
        public bool Loop;
    
        private bool Active;
    
        public float GetValue()
        {
            // Elapsed time is divided by Duration to sample the curve, so 0.25 s into a 1 s tween
            // samples the curve at 0.25.
            return Curve.Evaluate(CurrentTime/Duration);
        }
    
        public void AddDeltaTime()
        {
            CurrentTime += Time.deltaTime;
            if (CurrentTime >= this.Duration)
            {
                // A looping tween restarts at exactly 0 and drops any overshoot past Duration.
                // Without Loop it only clears Active and does not stop the clock.
                if (Loop)
                {
                    ResetTime();
                }
                else
                {
                    Active = false;
                }
            }
        }

        public void ResetTime()
        {
            this.CurrentTime = 0f;
            // Active starts out false and becomes true only here, so IsActive reports false until
            // ResetTime is first called.
            this.Active = true;
        }

        public bool IsActive()
        {
            return Active;
        }
    }
}
