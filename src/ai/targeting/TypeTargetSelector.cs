/*
 * Runs the same type test as FavoriteTypeTargetSelector, with no distance check. A Wall-only
 * response needs a selector of exactly Wall; any other response needs AnyTarget or a shared kind
 * bit, plus a shared altitude bit.
 */
using jalnemex.core;
using jalnemex.strategy.core;

namespace jalnemex.strategy.ai.targeting
{
	public class TypeTargetSelector : IFilter<TargetReponse>
	{
		public TargetType TargetType;

		private static TypeTargetSelector _default;

		public static TypeTargetSelector Default
		{
			get
			{
				return _default ?? (_default = new TypeTargetSelector());
			}
		}

		public bool Filter(TargetReponse input)
		{
			// Default starts with TargetType 0, so its altitude mask is 0 and it rejects every
			// response until TargetType is set.
			var ownTarget = TargetType & TargetType.AnyTarget;
			var ownAltitude = TargetType & TargetType.AnyAltitude;
			var inputTarget = input.TargetData.TargetType & TargetType.AnyTarget;
			var inputAltitude = input.TargetData.TargetType & TargetType.AnyAltitude;
			bool targetMatches;
			if (inputTarget == TargetType.Wall)
			{
				targetMatches = ownTarget == TargetType.Wall;
			}
			else
			{
				targetMatches = ownTarget == TargetType.AnyTarget || (ownTarget & inputTarget) != 0;
			}
			var altitudeMatches = (ownAltitude & inputAltitude) != 0;
			return targetMatches && altitudeMatches;
		}
	}
}
