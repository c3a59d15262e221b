using System;

namespace jalnemex.core.extensions
{
    public static class TimeSpanExtensions
    {
        /// <summary>
        /// The largest nonzero unit of the span and its count in that unit, e.g. 7200 seconds
        /// gives 2 and Hour, 90 seconds gives 1 and Minute. A zero span gives 0 and None.
        /// </summary>
        public static void GetBiggestComponent(this TimeSpan timeSpan, out int value, out DateTimeComponent component)
        {
            if (timeSpan.Days > 0)
            {
                value = timeSpan.Days;
                component = DateTimeComponent.Day;
            }
            else if (timeSpan.Hours > 0)
            {
                value = timeSpan.Hours;
                component = DateTimeComponent.Hour;
            }
            else if (timeSpan.Minutes > 0)
            {
                value = timeSpan.Minutes;
                component = DateTimeComponent.Minute;
            }
            else if (timeSpan.Seconds > 0)
            {
                value = timeSpan.Seconds;
                component = DateTimeComponent.Second;
            }
            else
            {
                value = 0;
                component = DateTimeComponent.None;
            }
        }
    }
}
