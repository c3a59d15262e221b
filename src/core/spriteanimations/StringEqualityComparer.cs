/*
 * Provides two string comparers, each with one lazily created shared instance.
 * StringEqualityComparer treats strings as equal when their hash codes match, and
 * StringReferenceComparer treats them as equal only when both are the same object.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.collections;

namespace core.spriteanimations
{
    public class StringEqualityComparer : IEqualityComparer<String>
    {
        private static StringEqualityComparer _default;

        public static StringEqualityComparer Default => _default ?? (_default = new StringEqualityComparer());

        public bool Equals(string x, string y)
        {
            // Equality here rests only on the GetHashCode values, compared through
            // IntEqualityComparer, and the characters themselves are never compared.
            return IntEqualityComparer.Default.Compare(x.GetHashCode(), y.GetHashCode()) == 0;
        }

        public int GetHashCode(string obj)
        {
            return obj.GetHashCode();
        }
    }

    public class StringReferenceComparer : IEqualityComparer<String>
    {
        private static StringReferenceComparer _default;

        public static StringReferenceComparer Default => _default ?? (_default = new StringReferenceComparer());

        public bool Equals(string x, string y)
        {
            // Two separate string objects with the same text count as unequal here.
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(string obj)
        {
            return obj.GetHashCode();
        }
    }
}
