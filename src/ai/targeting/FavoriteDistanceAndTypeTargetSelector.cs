/*
 * Uses the same distance window as DistanceAndTypeTargetSelector but a stricter kind test. A
 * shared kind bit is required, so a response with no kind bits is rejected here, where that
 * selector accepts it.
 */
using jalnemex.core;
using jalnemex.strategy.core;

namespace jalnemex.strategy.ai.targeting
{
	public class FavoriteDistanceAndTypeTargetSelector : IFilter<TargetReponse>
	{
        public TargetType TargetType;
        
        public float	MaxDistance;
        public float    MinDistance;

		private static FavoriteDistanceAndTypeTargetSelector _default;
		
		public static FavoriteDistanceAndTypeTargetSelector Default
		{
			get
			{
				return _default ?? (_default = new FavoriteDistanceAndTypeTargetSelector());
			}
		}
        
		public bool Filter(TargetReponse input)
		{
			if(input.Distance > MaxDistance || input.Distance < MinDistance)
			{
				return false;
			}

			// this. only makes explicit that the field is meant; the unqualified
			// TargetType.AnyTarget still names the enum member. With both fields zero, Default
			// passes only distance 0 and then fails the altitude test.
			var ownTarget = this.TargetType & TargetType.AnyTarget;
			var ownAltitude = this.TargetType & TargetType.AnyAltitude;
			var inputTarget = input.TargetData.TargetType & TargetType.AnyTarget;
			var inputAltitude = input.TargetData.TargetType & TargetType.AnyAltitude;
			var targetMatches = (ownTarget & inputTarget) != 0;
			var altitudeMatches = (ownAltitude & inputAltitude) != 0;			
			return targetMatches && altitudeMatches;
		}
	}
}
