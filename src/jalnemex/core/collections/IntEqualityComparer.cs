/*
 * Compares ints directly and uses each int as its own hash code.
 */
using System.Collections.Generic;

namespace jalnemex.core.collections
{
    /// <summary>
    /// Equality and order for int keys, without the default comparer's indirection.
    /// </summary>
    public class IntEqualityComparer : IEqualityComparer<int>, IComparer<int>
    {
        private static IntEqualityComparer _default;

        public static IntEqualityComparer Default
        {
            get { return _default ?? (_default = new IntEqualityComparer()); }
        }

        public bool Equals(int x, int y)
        {
            return x == y;
        }

        public int GetHashCode(int obj)
        {
            return obj;
        }

        public int Compare(int x, int y)
        {
            // Uses explicit comparisons rather than x - y, which would overflow for a pair such as
            // int.MinValue and 1 and give the wrong sign.
            return x < y ? -1 : (x > y ? 1 : 0);
        }
    }
}
