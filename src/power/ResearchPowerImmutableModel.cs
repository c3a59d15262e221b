/*
 * Holds one research type's power table, read in two ways: one level's entry, or the sum of
 * entries 0 through level. A null Powers list or an out-of-range level yields 0 from both.
 */
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.strategy.entity.laboratory;

namespace jalnemex.strategy.power
{
	//----------------------------------------------------------------------
	// Reseach power immutable model model.
	//----------------------------------------------------------------------
	public class ResearchPowerImmutableModel : IHaveID
	{
		public ResearchType Type;
		public List<int> Powers;
		public int ID { get; set; }

		public int GetAdditionalPower(int level)
		{
			if (Powers == null)
			{
				return 0;
			}

			if (level < 0 || Powers.Count <= level)
			{
				return 0;
			}

			return Powers[level];
		}

		/// <summary>
		/// With Powers [4, 6] and level 1 the sum is 10. Level 2 is out of range and gives 0.
		/// </summary>
		public int GetCumulativePower(int level)
		{
			var totalPower = 0;

			if (Powers == null)
			{
				return totalPower;
			}

			if (0 <= level && level < Powers.Count)
			{
				for (int i = 0; i <= level; i++)
				{
					totalPower += Powers[i];
				}
			}

			return totalPower;
		}
	}
}
