/*
 * Keeps the loaded animation models and finds one by its animation type.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace jalnemex.strategy.animation
{
    public class AnimationSetModel
    {
        public List<AnimationModel> Animations;

        public AnimationModel GetAnimationModel(AnimationType type)
        {
            // Returns the first match in list order, or the type's default value when none
            // matches. Animations must be set first.
            return Animations.FirstOrDefault( x=> x.Type == type );
        }
    }
}
