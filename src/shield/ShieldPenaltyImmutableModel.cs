/*
 * Penalty table for one shield state. It maps an attack index to the hours removed. AttackCount is
 * the configured number of attacks, and AttackMax is the highest valid index.
 */
using jalnemex.core;
using jalnemex.core.collections;

namespace jalnemex.strategy.shield
{
    public class ShieldPenaltyImmutableModel : IHaveID
    {
        public int ID { get; set; }
        public int AttackCount;
        public ShieldStateType StateType;
        public IReadOnlyDictionary<int, float> TimesInHours;

        /// <summary>
        /// For example, AttackCount 3 gives AttackMax 2, so the valid indices are 0, 1 and 2.
        /// </summary>
        public int AttackMax
		{
			get
			{
				return AttackCount - 1;
			}
		}

        public bool IsMaxAttacksReached(int attacks)
		{
		    return attacks == AttackMax;
		}

        public float GetPenaltyValue(int attack)
        {
            // Any index outside 0..AttackMax returns 0 without touching the table.
            return (attack >= 0 && attack <= AttackMax) ? TimesInHours[attack] : 0;
        }
    }
}
