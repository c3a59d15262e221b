/*
 * Matches a response on type bits alone, with no distance check. A response whose kind bits are
 * exactly Wall matches only a selector whose kind is exactly Wall. Any other response matches when
 * the selector's kind is AnyTarget or shares a kind bit. The altitude must always share a bit.
 */
using jalnemex.core;
using jalnemex.strategy.core;

namespace jalnemex.strategy.ai.targeting
{
	public class FavoriteTypeTargetSelector : IFilter<TargetReponse>
	{
		public TargetType TargetType;

		private static FavoriteTypeTargetSelector _default;
		
		public static FavoriteTypeTargetSelector Default
		{
			get
			{
				return _default ?? (_default = new FavoriteTypeTargetSelector());
			}
		}

		public bool Filter(TargetReponse input)
		{
			var ownTarget = this.TargetType & TargetType.AnyTarget;
			var ownAltitude = this.TargetType & TargetType.AnyAltitude;
			var inputTarget = input.TargetData.TargetType & TargetType.AnyTarget;
			var inputAltitude = input.TargetData.TargetType & TargetType.AnyAltitude;
			bool targetMatches;
			// The Wall test uses equality, not a shared bit, so a response with Wall plus another
			// kind bit falls to the else branch. There a shared bit or an AnyTarget selector is
			// enough.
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
