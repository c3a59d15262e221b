/*
 * Orders target responses by ascending distance, with the nearer first and equal distances
 * comparing as 0. GetValue returns the same distance, so code that ranks by value and code that
 * sorts with Compare agree on the order. A single shared instance is created on the first read of
 * Default.
 */
using System.Collections.Generic;

using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.strategy.core;
using UnityEngine;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.ai.targeting
{
    public class TargetDescriptionComparer : IComparer<TargetReponse>, IComparableValue<TargetReponse>
    {
        private static TargetDescriptionComparer _default;

        public static TargetDescriptionComparer Default
        {
            get { return _default ?? (_default = new TargetDescriptionComparer()); }
        }

        public int Compare(TargetReponse x, TargetReponse y)
        {
            if (x.Distance < y.Distance)
            {
                return -1;
            }
            else if (x.Distance > y.Distance)
            {
                return 1;
            }

            return 0;
        }

        public float GetValue(TargetReponse source)
        {
            return source.Distance;
        }
    }
}
