/*
 * Data shown for the current speed-up target. DeltaTimeInSeconds holds the seconds removed across
 * updates.
 */
using System;
using UnityEngine;

namespace jalnemex.strategy.speedUpToken
{
	public class TargetDescription
	{
		public string IconPath;
		public string Name;
		public DateTime EndTime;
		public float TotalTimeInSeconds;
		public float DeltaTimeInSeconds;
		public string DescriptionText;
	}
}
