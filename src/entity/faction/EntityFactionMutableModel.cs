/*
 * Mutable faction record for one entity, identified by the ID given at construction and holding
 * its current FactionType.
 */
using jalnemex.core;

namespace jalnemex.strategy.entity.faction {
    public class EntityFactionMutableModel : IHaveID {
        public EntityFactionMutableModel(int id) {
            ID = id;
        }

        public int         ID          { get; set; }
        public FactionType FactionType { get; set; }
    }
}
