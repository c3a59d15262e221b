/*
 * Shared state for speed-up tokens: counts per type, the current target and its description.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.speedUpToken
{
	public class SpeedUpTokenSetModel
	{
		public Dictionary<SpeedUpTokenType, int> Inventory;
		
		internal SpeedUpTargetType Target;
		public TargetDescription TargetDescription;

		public bool ShouldRefreshTarget;
	}
}
