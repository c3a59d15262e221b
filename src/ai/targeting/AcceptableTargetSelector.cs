/*
 * Filters target responses by whether the attached OffenceData can attack the response's target
 * type. Default is a lazily created shared instance whose OffenceData starts null. It must be set
 * before Filter runs, and setting it on Default changes the result for every caller of Default.
 */
using jalnemex.core;
using jalnemex.strategy.core;

namespace jalnemex.strategy.ai.targeting
{
	public class AcceptableTargetSelector : IFilter<TargetReponse>
	{
		private static AcceptableTargetSelector _default;
		
		public static AcceptableTargetSelector Default
		{
			get
			{
				return _default ?? (_default = new AcceptableTargetSelector());
			}
		}

        public OffenceData OffenceData;

		public bool Filter(TargetReponse targetReponse)
		{
            return OffenceData.CanAttack(targetReponse.TargetData.TargetType);
        }
	}
}
