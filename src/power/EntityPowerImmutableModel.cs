/*
 * Holds one entity type's power table. The entry at index level is that level's own power, and the
 * sum of entries 0 through level is the total. Both getters return 0 when Powers is null or the
 * level is out of range.
 */
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.power
{
	//----------------------------------------------------------------------
	// Entity power immutable model model.
	//----------------------------------------------------------------------
	public class EntityPowerImmutableModel : IHaveID
	{
		public EntityType Type;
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
		/// For Powers [10, 20, 30], level 1 gives 30. Level 3 gives 0, not 60, because an
		/// out-of-range level skips the sum entirely.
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
