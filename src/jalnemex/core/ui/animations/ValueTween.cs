/*
 * One animated transform axis. GetValue maps normalized time through the curve and scales the
 * result across the range from StartValue to EndValue.
 */
using System;
using UnityEngine;

namespace jalnemex.core.ui.animations
{
    [Serializable]
    public class ValueTween
    {
        public TransformComponent Component;
        public float StartValue;
        public float EndValue;
        public AnimationCurve Curve;
        public bool Active;

        public float GetValue(float normalizedTime)
        {
            // For example, start 10, end 20 and a curve value of 0.5 give 15; curve values outside
            // 0 to 1 overshoot the range.
            return StartValue + this.Curve.Evaluate(normalizedTime) * (this.EndValue - this.StartValue);
        }
    }
}
