/*
 * Read-only queries over the faction records in the injected EntityFactionSetModel, keyed by
 * entity ID. A missing entity yields null from GetInstance and FactionType.None from
 * GetFactionType.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.faction {
    public class EntityFactionService {
        [Inject] public EntityFactionSetModel EntityFactionSetModel { get; set; }

        public EntityFactionMutableModel GetInstance(int entityID) {
            return HasInstance(entityID) ? EntityFactionSetModel.Instances[entityID] : null;
        }

        public bool HasInstance(int entityID) {
            return EntityFactionSetModel.Instances.ContainsKey(entityID);
        }

        public FactionType GetFactionType(int entityID) {
            var result = FactionType.None;

            var entityFactionInstance = GetInstance(entityID);
            if (entityFactionInstance != null) {
                result = entityFactionInstance.FactionType;
            }

            return result;
        }

        /// <summary>
        /// Scans every record, so the cost grows with the entity count. The result is empty when no
        /// entity has the faction, and it follows the dictionary's enumeration order.
        /// </summary>
        public List<int> GetInstanceIDs(FactionType factionType) {
            var result = new List<int>();

            foreach (var kvp in EntityFactionSetModel.Instances) {
                if (kvp.Value.FactionType == factionType) {
                    result.Add(kvp.Key);
                }
            }

            return result;
        }
    }
}
