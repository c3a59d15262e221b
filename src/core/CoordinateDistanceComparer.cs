/*
 * Compares two coordinates by their Coordinate.Distance from the shared From field, so sorting
 * with it puts the nearest coordinates first.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.core
{
    /// <summary>
    /// Orders coordinates by ascending distance from From.
    /// </summary>
    public class CoordinateDistanceComparer : IComparer<Coordinate>
    {
        private static CoordinateDistanceComparer _default;

        public static CoordinateDistanceComparer Default
        {
            get { return _default ?? (_default = new CoordinateDistanceComparer()); }
        }

        /// <summary>
        /// Set From before each sort. Default is one shared instance, so two sorts with different
        /// origins must not use it at the same time.
        /// </summary>
        public Coordinate From;

        public int Compare(Coordinate x, Coordinate y)
        {
            return Coordinate.Distance(From, x).CompareTo(Coordinate.Distance(From, y));
        }
    }
}
