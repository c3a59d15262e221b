using System;
using System.Text;

namespace jalnemex
{
    /// <summary>
    /// Formats time spans for display as days, hours, minutes and seconds, e.g. "1d 2h 5m 10s".
    /// </summary>
    public class TimeViewExtension
    {
        private static TimeViewExtension _default;

        public static TimeViewExtension Default
        {
            get { return _default ?? (_default = new TimeViewExtension()); }
        }

        private static readonly string[] UnitSuffixes = { "d", "h", "m", "s" };

        /// <summary>
        /// Starts at the largest unit that is not zero and shows at most showOnlyTheFirstUnits
        /// units (0 shows all). hideZeroUnits drops units that are zero (1h 0m 5s reads "1h 5s"),
        /// hideSeconds drops the seconds, so a span that shows no unit gives an empty string.
        /// For example 3725 s with 2 units gives "1h 2m".
        /// </summary>
        public string DisplayTime(TimeSpan timeSpan, int showOnlyTheFirstUnits = 0, bool hideZeroUnits = true, bool hideSeconds = false)
        {
            int[] values = { timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds };

            // A span of all zeros starts at the seconds.
            int first = 0;
            while (first < values.Length - 1 && values[first] == 0)
            {
                first++;
            }

            int last = showOnlyTheFirstUnits > 0 ? Math.Min(values.Length, first + showOnlyTheFirstUnits) : values.Length;
            if (hideSeconds)
            {
                last = Math.Min(last, values.Length - 1);
            }

            var builder = new StringBuilder();
            for (int i = first; i < last; i++)
            {
                if (hideZeroUnits && values[i] == 0)
                {
                    continue;
                }
                if (builder.Length > 0)
                {
                    builder.Append(' ');
                }
                builder.Append(values[i]).Append(UnitSuffixes[i]);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Clock style with total hours, e.g. 26 h 5 min 3 s gives "26:05:03".
        /// </summary>
        public string DisplayShortTime(TimeSpan timeSpan)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
        }

        /// <summary>
        /// The largest whole unit with up to one decimal: 45 gives "45s", 90 gives "1.5m", 5400
        /// gives "1.5h".
        /// </summary>
        public string DisplayDecimalTime(float seconds)
        {
            float[] unitSeconds = { 86400f, 3600f, 60f, 1f };
            int unit = 0;
            while (unit < unitSeconds.Length - 1 && seconds < unitSeconds[unit])
            {
                unit++;
            }
            float value = seconds / unitSeconds[unit];
            return value.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + UnitSuffixes[unit];
        }
    }
}
