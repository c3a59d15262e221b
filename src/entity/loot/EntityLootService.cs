/*
 * Answers loot questions over the shared loot set: per-currency totals, and how much loot remains
 * or has been lost given each entity's remaining health. Remaining and lost amounts scale the
 * entity's total by the normalized hitpoints from the health service and round down, so the two
 * together can fall one short of the total. Unknown IDs and absent currencies count as zero.
 */
using jalnemex.strategy.currency;
using UnityEngine;
using jalnemex.strategy.entity.health;

namespace jalnemex.strategy.entity.loot
{
    public class EntityLootService
    {
		#region Dependencies

		[Inject]
		public EntityLootSetModel EntityLootSetModel { get; set; }
		[Inject]
		public EntityHealthService EntityHealthService { get; set; }

		#endregion

		#region Instance Retrieval

		public EntityLootMutableModel GetInstance(int entityID)
		{
			return HasInstance(entityID) ? EntityLootSetModel.Instances[entityID] : null;
		}

		public bool HasInstance(int entityID)
		{
			return EntityLootSetModel.Instances.ContainsKey(entityID);
		}

		#endregion

		#region Total and Remaining Loot

		public int GetTotalLoot(CurrencyType currencyType)
		{
			int retVal = 0;

			// Only this total checks for a null Instances map; the remaining and lost totals
			// enumerate the map directly.
			if( EntityLootSetModel.Instances != null )
            {
				foreach( var pair in EntityLootSetModel.Instances)
                {
					retVal += GetEntityTotalLoot(pair.Value, currencyType);
                }
            }

			return retVal;
		}

		public int GetTotalRemainingLoot(CurrencyType currencyType)
		{
			int retVal = 0;
			foreach (var entityLoot in EntityLootSetModel.Instances)
			{
				retVal += GetEntityRemainingLoot(entityLoot.Value, currencyType);
			}

			return retVal;
		}

		public int GetTotalLostLoot(CurrencyType currencyType)
		{
			int retVal = 0;
			foreach (var entityLoot in EntityLootSetModel.Instances)
			{
				retVal += GetEntityLostLoot(entityLoot.Value, currencyType);
			}

			return retVal;
		}

		#endregion

		#region Entity Loot

		public int GetEntityTotalLoot(int entityID, CurrencyType currencyType)
		{
			int retVal = 0;
			if( GetInstance(entityID) != null)
			{
				retVal = GetEntityTotalLoot(GetInstance(entityID), currencyType);
			}
			return retVal;
		}

		/// <summary>
		/// Returns 0 for a null model, a null currency map, or a currency the entity does not
		/// carry.
		/// </summary>
		public int GetEntityTotalLoot(EntityLootMutableModel model, CurrencyType currencyType)
		{
			int retVal = 0;
			if (model != null && model.Currencies != null && model.Currencies.ContainsKey(currencyType))
				retVal = model.Currencies[currencyType];

			return retVal;
		}

		public int GetEntityRemainingLoot(int entityID, CurrencyType currencyType)
		{
			int retVal = 0;
			if (GetInstance(entityID) != null)
			{
				retVal = GetEntityRemainingLoot(GetInstance(entityID), currencyType);
			}
			return retVal;
		}

		public int GetEntityRemainingLoot(EntityLootMutableModel model, CurrencyType currencyType)
		{
			var totalLoot = GetEntityTotalLoot(model, currencyType);
			// Example: a total of 250 with normalized hitpoints of 0.5 gives 125; with 0.33 it
			// gives 82.
			float normalizedHitpoints = EntityHealthService.GetNormalizedRemainingHitpoints(model.ID);

			return Mathf.FloorToInt(normalizedHitpoints * totalLoot);
		}

		public int GetEntityLostLoot(EntityLootMutableModel model, CurrencyType currencyType)
        {
			var totalLoot = GetEntityTotalLoot(model, currencyType);
			float normalizedHitpoints = EntityHealthService.GetNormalizedRemainingHitpoints(model.ID);

			// With a total of 250 and hitpoints of 0.33, this gives floor(167.5) = 167, so
			// remaining 82 plus lost 167 is one under 250.
			return Mathf.FloorToInt((1 - normalizedHitpoints) * totalLoot);
		}
		#endregion
	}
}
