using System;
using System.Collections.Generic;

namespace jalnemex.core
{
    /// <summary>
    /// Helpers for enums used as bit flags.
    /// </summary>
    public class EnumTools
    {
        public static readonly EnumTools Default = new EnumTools();

        /// <summary>
        /// Adds to values, in the enum's value order, every defined value whose bits are all set in
        /// flags. A zero value (None) is always among them, and so is a combined value whose bits
        /// are all present.
        /// </summary>
        public void GetValues<T>(T flags, List<T> values) where T : struct, Enum
        {
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                if (flags.HasFlag(value))
                {
                    values.Add(value);
                }
            }
        }
    }
}
