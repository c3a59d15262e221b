/*
 * Stores and calculates production boosts. Boost records live in an injected repository looked up
 * by owning entity ID. Durations come from EntityBoostConfig as hours, and end times are the start
 * plus the duration, compared against local time. SelectedForBoost holds the entity chosen for
 * boosting, with -1 meaning none.
 */
using jalnemex.core.collections;
using jalnemex.core.persistance;
using jalnemex.core.repositories;
using jalnemex.strategy.currency;

namespace jalnemex.strategy.entity.boost
{
    public class BoostService
    {
        public int SelectedForBoost;

        public BoostService()
        {
            SelectedForBoost = -1;
        }

        [Inject] public GameConfigs GameConfigs { get; set; }
        [Inject] public EntityService EntityService { get; set; }
        [Inject] public IComponentRepository<PlayerProductionBoost, int> PlayerProductionBoosts { get; set; }

        /// <summary>
        /// A start of 10:00 with boostTime 2.5 ends at 12:30, since boostTime is read as hours.
        /// </summary>
        public System.DateTime GetBoostEndTime(PlayerProductionBoost mutableModel, float boostTime)
        {
            return mutableModel.BoostStartTimestamp.Add(System.TimeSpan.FromHours(boostTime));
        }

        /// <summary>
        /// Result is the time left: positive while the boost is running and negative once it has
        /// expired.
        /// </summary>
        public float GetBoostTimeLeftSeconds(PlayerProductionBoost boost, float duration)
        {
            // A 0.5-hour boost started 20 minutes ago returns 600.
            return (float)(GetBoostEndTime(boost, duration) - System.DateTime.Now).TotalSeconds;
        }

        public bool AddEntityBoost(PlayerProductionBoost playerProductionBoostModel)
        {
            return PlayerProductionBoosts.Add(playerProductionBoostModel);
        }

        public bool RemoveEntityBoost(PlayerProductionBoost playerProductionBoostModel)
        {
            return PlayerProductionBoosts.Remove(playerProductionBoostModel);
        }

        public bool RemoveEntityBoost(int entityID)
        {
            PlayerProductionBoost playerProductionBoostModel = PlayerProductionBoosts.GetByOwner(entityID);
            return RemoveEntityBoost(playerProductionBoostModel);
        }

        /// <summary>
        /// Sums the per-level cost of each idle entity of the type that has no boost or whose boost
        /// has ended, so running boosts are not charged again. Idle entities at levels 2 and 3
        /// costing 10 and 15 give 25.
        /// </summary>
        public int GetCombinedBoostCosts(
            EntityType entityType,
            System.Collections.Generic.Dictionary<int, EntityMutableModel> entityInstances)
        {
            int boostCostCombined = 0;
            EntityBoostConfig boostDescription = GameConfigs.Get<EntityBoostConfig>(entityType);
            foreach (var entityInstance in entityInstances)
            {
                var entityMutable = entityInstance.Value;
                if (entityMutable.Type == entityType && entityMutable.EntityState == EntityStateType.Idle) {
                    var playerProductionBoostModel = GetRecentBoostModelByID(entityMutable.ID);
                    // Check out entity time
                    if ((playerProductionBoostModel == null || System.DateTime.Now > GetBoostEndTime(playerProductionBoostModel, boostDescription.TimeDuration)))
                    {
                        boostCostCombined += boostDescription.Cost.TryGet(entityMutable.Level);
                    }
                }
            }
            
            return boostCostCombined;
        }

        /// <summary>
        /// Same repository lookup as GetRecentBoostModelByID; both return the record owned by
        /// entityID.
        /// </summary>
        public PlayerProductionBoost GetByBuilding(int entityID)
        {
            return PlayerProductionBoosts.GetByOwner(entityID);
        }

        public PlayerProductionBoost GetRecentBoostModelByID(int entityID)
        {
            return PlayerProductionBoosts.GetByOwner(entityID);
        }

        public EntityBoostConfig GetEntityBoostDescription(EntityType entityType)
        {
            return GameConfigs.Get<EntityBoostConfig>(entityType);
        }
        
        /// <summary>
        /// Returns false without a boost config. Otherwise it is true once the Headquarters level
        /// reaches UnlockLevel: UnlockLevel 4 with Headquarters 4 is allowed, with 3 it is not.
        /// </summary>
        public bool BoostPossibleOnBuilding(EntityType type)
        {
            var boostDescription = GetEntityBoostDescription(type);
            if (boostDescription == null)
            {
                return false;
            }
            int headquarterLevel = EntityService.GetEntityInstanceLevel(EntityType.Headquarters);
            return boostDescription.UnlockLevel <= headquarterLevel;
        }
    }
}
