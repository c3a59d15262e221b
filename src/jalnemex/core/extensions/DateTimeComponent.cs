/*
 * Picks a unit of time from seconds up to days, with None as 0.
 */
using UnityEngine;

namespace jalnemex.core.extensions
{
    public enum DateTimeComponent
    {
        None,
        Second,
        Minute,
        Hour,
        Day
    }
}
