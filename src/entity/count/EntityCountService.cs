/*
 * Reads per-type count configs from a repository keyed by EntityType. It can return one type's
 * entry, a per-type total up to a level, or the types with a positive count at exactly that level.
 */
using System.Collections.Generic;
using jalnemex.core.repositories;
using strange.extensions.injector;
using jalnemex.core.collections;


namespace jalnemex.strategy.entity.count
{
    public class EntityCountService
    {
        #region Inject
        [Inject]
        public IComponentRepository<BuildingCountConfigEntry, EntityType> BuildingCountConfigEntrys { get; set; }
        #endregion Inject

        public BuildingCountConfigEntry GetEntityCountDescription(EntityType entityType)
        {
            return BuildingCountConfigEntrys.GetByOwner(entityType);
        }

        public Dictionary<EntityType, int> GetCumulativeEntityCounts(int level)
        {
            var entityCounts = new Dictionary<EntityType, int>();

            for (int i = 0; i < BuildingCountConfigEntrys.Count(); i++)
            {
                var config = BuildingCountConfigEntrys[i];

                // Add throws if two configs share an EntityType, so each type must appear only
                // once in the repository.
                entityCounts.Add(config.EntityType, config.Counts.GetCummulativeUpTo(level));
            }

            return entityCounts;
        }

        public Dictionary<EntityType, int> GetNonZeroEntityCounts(int level)
        {
            var entityCounts = new Dictionary<EntityType, int>();

            for (int i = 0; i < BuildingCountConfigEntrys.Count(); i++)
            {
                var config = BuildingCountConfigEntrys[i];
                // Only counts above zero are kept; for example, counts {1: 2, 3: 1} give 1 at
                // level 3.
                var count = config.Counts.TryGet(level);
                if (count > 0)
                    entityCounts.Add(config.EntityType, count);
            }

            return entityCounts;
        }
    }
}
