/*
 * Answers power lookups from two repositories of power tables, one keyed by entity type and one by
 * research type, and reads the current power values from StatisticsModel. The total-at-level
 * methods return the sum of levels 0 through level. The at-level methods return only that level's
 * entry. Every lookup returns 0 when the repository has no table for the type, and the models also
 * return 0 for a level outside their table.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using jalnemex.core.pools;
using jalnemex.core.serialization;
using LitJson;

namespace jalnemex.strategy.power
{
	//----------------------------------------------------------------------
	// Power service.
	//----------------------------------------------------------------------
	public class PowerService
	{
		[Inject] public IComponentRepository<EntityPowerImmutableModel, EntityType> EntityPowerDatas { get; set; }
		[Inject] public IComponentRepository<ResearchPowerImmutableModel, ResearchType> ResearchPowerDatas { get; set; }
		[Inject] public StatisticsModel StatisticsModel { get; set; }
		
		public bool CanAnimate = true;

		//---------------------------------------------
		// Getters.
		//---------------------------------------------
		public int GetPowerAmount()
		{
			// Power is the running total that AddPower raises.
			return StatisticsModel.Power;
		}

		//---------------------------------------------
		// Getters.
		//---------------------------------------------
		public int GetTempPowerAmount()
		{
			// TempPower changes only on a full recalculation or after the tutorial, so it can lag
			// behind Power.
			return StatisticsModel.TempPower;
		}

		//---------------------------------------------
		// Getters.
		//---------------------------------------------
		public int GetEntityTotalPowerAtLevel(EntityType type, int level)
		{
			var data = EntityPowerDatas.GetByOwner(type);
			// For a table [10, 20, 30], level 2 gives 60 here, while GetEntityPowerAtLevel gives
			// 30.
			return data != null ? data.GetCumulativePower(level) : 0;
		}

		//---------------------------------------------
		// Getters.
		//---------------------------------------------
		public int GetEntityPowerAtLevel(EntityType type, int level)
		{
			var power = 0;

			var data = EntityPowerDatas.GetByOwner(type);
			if (data != null)
			{
				power = data.GetAdditionalPower(level);
			}

			return power;
		}
		
		//---------------------------------------------
		// Getters.
		//---------------------------------------------
		public int GetResearchTotalPowerAtLevel(ResearchType type, int level)
		{
			var data = ResearchPowerDatas.GetByOwner(type);
			// This cumulative research sum is what the full power recalculation uses for each
			// research type.
			return data != null ? data.GetCumulativePower(level) : 0;
		}

		//---------------------------------------------
		// Getters.
		//---------------------------------------------
		public int GetResearchPowerAtLevel(ResearchType type, int level)
		{
			var power = 0;

			var data = ResearchPowerDatas.GetByOwner(type);
			if (data != null)
			{
				power = data.GetAdditionalPower(level);
			}

			return power;
		}
	}
}
