/*
 * Holds one army entity type's research unlock table and, for a unit level, finds the first
 * position in the table whose value reaches that level.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.core.pools;
using jalnemex.core.serialization;
using jalnemex.strategy.entity;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
	public class ArmyResearchUnlockData : IHaveID
	{
		public int ID { get; set; }
		public EntityType EntityType;
		public IReadOnlyDictionary<int, int> Levels;

		/// <summary>
		/// Returns the zero-based position, in the order GetValues yields the values, of the first
		/// value at least armyEntityLevel, or -1 if none is. For example, values 3, 5, 8 with level
		/// 4 give 1.
		/// </summary>
		public int GetRequiredArmyLaboratoryLevelForUpgrade(int armyEntityLevel)
		{
			var index = -1;
			var values = ListPool<int>.Allocate();
			Levels.GetValues(values);

			for (var i = 0; i < values.Count; i++)
			{
				var reqAL = values[i];

				if (reqAL >= armyEntityLevel)
				{
					index = i;
					break;
				}
			}

			ListPool<int>.Free(ref values);
			return index;
		}
	}
}
