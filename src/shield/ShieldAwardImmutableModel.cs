/*
 * Award rule read from config: destruction and army values, the state to enter and the hours to
 * add. ApplyShieldToDefenderCommand uses it.
 */
using jalnemex.core;

namespace jalnemex.strategy.shield
{
    /// <summary>
    /// Shield award description.
    /// </summary>
    public class ShieldAwardImmutableModel : IHaveID
	{
		public int ID
		{
			get;
			set;
		}

        public float DestructionAmount;
        public float ArmyThreshold;
        public ShieldStateType ShieldType;
        public float DurationInHours;
	}
}
