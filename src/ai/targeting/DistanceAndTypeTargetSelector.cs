/*
 * Accepts a response when its distance lies between MinDistance and MaxDistance, both ends
 * included, and its type bits match this selector's TargetType. The type bits are split into kind
 * bits by AnyTarget and altitude bits by AnyAltitude.
 */
using jalnemex.core;
using jalnemex.strategy.core;

namespace jalnemex.strategy.ai.targeting
{
	public class DistanceAndTypeTargetSelector : IFilter<TargetReponse>
	{
		public TargetType TargetType;

		public float	MaxDistance;
        public float    MinDistance;

		private static DistanceAndTypeTargetSelector _default;

		public static DistanceAndTypeTargetSelector Default
		{
			get
			{
				return _default ?? (_default = new DistanceAndTypeTargetSelector());
			}
		}

		public bool Filter(TargetReponse input)
		{
			if(input.Distance > MaxDistance || input.Distance < MinDistance)
			{
				return false;
			}

			// The kind test passes when the response has no kind bits at all or shares one with
			// the selector; the altitude test always needs a shared bit. Default starts with every
			// field at zero, so it rejects every response: the altitude mask is 0, and only
			// distance 0 clears the range check.
			var ownTarget = TargetType & TargetType.AnyTarget;
			var ownAltitude = TargetType & TargetType.AnyAltitude;
			var inputTarget = input.TargetData.TargetType & TargetType.AnyTarget;
			var inputAltitude = input.TargetData.TargetType & TargetType.AnyAltitude;
			var targetMatches = inputTarget == 0 || (ownTarget & inputTarget) != 0;
			var altitudeMatches = (ownAltitude & inputAltitude) != 0;
			return targetMatches && altitudeMatches;
		}
	}
}
