/*
 * Pairs a threshold in seconds with an integer rate.
 */
using UnityEngine;

public struct TimeRateModel
{
    public int ThresholdSeconds;
    public int Rate;
}
