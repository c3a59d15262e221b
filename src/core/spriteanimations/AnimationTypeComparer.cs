/*
 * Equality comparer for AnimationType that compares values with == and hashes by the underlying
 * integer value. Default lazily creates a single shared instance on first access.
 */
using System.Collections.Generic;

namespace core.spriteanimations
{
    public class AnimationTypeComparer : IEqualityComparer<AnimationType>
    {
        private static AnimationTypeComparer _default;

        public static AnimationTypeComparer Default
        {
            get { return _default ?? (_default = new AnimationTypeComparer()); }
        }

        public AnimationTypeComparer()
        {
        }

        public bool Equals(AnimationType x, AnimationType y)
        {
            return x == y;
        }

        public int GetHashCode(AnimationType obj)
        {
            return (int)obj;
        }
    }
}
