/*
 * Answers upgrade questions per entity type from two config repositories keyed by type.
 * UpgradeConfigEntry holds a Price table keyed by level and a currency; the highest Price key is
 * taken as the maximum level. MaxUpgradeConfigEntry maps a Headquarters level to the highest level
 * the type may reach. The current Headquarters level is read from EntitySetModel.
 */
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.currency;
using UnityEngine;

namespace jalnemex.strategy.entity.upgrade
{
    public class EntityUpgradeService
    {
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public CostService CostService { get; set; }

        [Inject]
        public IComponentRepository<MaxUpgradeConfigEntry, EntityType> MaxUpgradeConfigEntrys { get; set; }

        [Inject]
        public IComponentRepository<UpgradeConfigEntry, EntityType> UpgradeConfigEntrys { get; set; }

        public UpgradeConfigEntry GetUpgradeConfigEntry(EntityType entityType)
        {
            return UpgradeConfigEntrys.GetByOwner(entityType);
        }
        public bool HasDescription(EntityType entityType)
        {
            return UpgradeConfigEntrys.ExistsByOwner(entityType);
        }
        /// <summary>
        /// With max key 10, level 9 can still be upgraded and level 10 cannot.
        /// </summary>
        public bool IsUpgradeable(EntityType entityType, int level)
        {
            return level < GetUpgradeConfigEntry(entityType).Price.GetMaxKey();
        }
        /// <summary>
        /// Sums the reduced cost of the next level for each current level given. For example,
        /// levels [2, 3] cost price(3) + price(4). An empty list gives 0.
        /// </summary>
        public int GetUpgradePrice(EntityType entityType, List<int> level)
        {
            int price = 0;
            var config = GetUpgradeConfigEntry(entityType);
            for(int i = 0; i < level.Count; ++i)
            {
                price += CostService.GetReducedBuildingCost(config.Price.TryGet(level[i] + 1));
            }
            return price;
        }

        public CurrencyType GetCurrencyType(EntityType entityType)
        {
            return GetUpgradeConfigEntry(entityType).CurrencyType;
        }

        public int GetMaxLevel(EntityType entityType)
        {
            return GetUpgradeConfigEntry(entityType).Price.GetMaxKey();
        }

        /// <summary>
        /// True for an empty list; otherwise each level must equal the max key exactly.
        /// </summary>
        public bool AreAllMaxLevel(EntityType entityType, List<int> level)
        {
            bool areMaxLevel = true;
            var config = GetUpgradeConfigEntry(entityType);
            for(int i = 0; i < level.Count; ++i)
            {
                if(config.Price.GetMaxKey() != level[i])
                {
                    areMaxLevel = false;
                }
            }
            return areMaxLevel;
        }

        public int GetMaxAllowedLevel(EntityType entityType)
        {
            var description = GetMaxUpgradeDescription(entityType);
            var hqLevel = EntitySetModel.GetEntityInstanceLevel(EntityType.Headquarters);
            return description.MaxUpgrade.TryGet(hqLevel);
        }


        /// <summary>
        /// Walks the MaxUpgrade values and returns the position of the first one that reaches
        /// entityLevel, or -1 if none does. For example, values [1, 2, 4, 5] with entityLevel 3
        /// return 2.
        /// </summary>
        public int GetRequiredHqLevel(EntityType entityType, int entityLevel)
        {
            int requiredHqLevel = -1;
            var tempList = ListPool<int>.Allocate();
            var description = GetMaxUpgradeDescription(entityType);
            
            description.MaxUpgrade.GetValues(tempList);
            for(int i = 0; i < tempList.Count; ++i)
            {
                var tempLevel = tempList[i];
                if(tempLevel >= entityLevel)
                {
                    requiredHqLevel = i;
                    break;
                }
            }
            ListPool<int>.Free(ref tempList);
            return requiredHqLevel;
        }

        public MaxUpgradeConfigEntry GetMaxUpgradeDescription(EntityType entityType)
        {
            return MaxUpgradeConfigEntrys.GetByOwner(entityType);
        }

        /// <summary>
        /// True if any level is at or above the level allowed by the current Headquarters; an empty
        /// list gives false.
        /// </summary>
        public bool AreAnyNotAllowedLevel(EntityType entityType, List<int> level)
        {
            bool anyNotAllowedLevel = false;
            var maxAllowedLevel     = GetMaxAllowedLevel(entityType);
            for(int i = 0; i < level.Count; ++i)
            {
                if(level[i] >=maxAllowedLevel)
                {
                    anyNotAllowedLevel = true;
                }
            }
            return anyNotAllowedLevel;
        }

        /// <summary>
        /// For each type, takes the allowed maximum at this Headquarters level minus the one at the
        /// previous level, and keeps the types that gain. For example, 6 versus 4 adds the type
        /// with 2. Dictionary.Add throws if a type appears twice in the repository.
        /// </summary>
        public Dictionary<EntityType, int> GetNewEntityUpgrades(int level)
        {
            var newEntityUpgrades                   = new Dictionary<EntityType, int>();

            for (int i = 0; i < MaxUpgradeConfigEntrys.Count(); i++)
            {
                var maxUpgrades = MaxUpgradeConfigEntrys[i];
                var newUpgradedEntityCount = maxUpgrades.MaxUpgrade.TryGet(level) - maxUpgrades.MaxUpgrade.TryGet(level - 1);
                if (newUpgradedEntityCount > 0)
                {
                    newEntityUpgrades.Add(maxUpgrades.EntityType, newUpgradedEntityCount);
                }
            }
            return newEntityUpgrades;
        }
    }
}
