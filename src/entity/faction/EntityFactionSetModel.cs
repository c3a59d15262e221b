/*
 * Holds faction records by entity ID, left null until deserialized, and an AttackMap that pairs
 * Attacker and Defender each with the other.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.entity.faction {
    public class EntityFactionSetModel {
        public Dictionary<int, EntityFactionMutableModel> Instances;

        public Dictionary<FactionType, FactionType> AttackMap = new Dictionary<FactionType, FactionType>() {
                {FactionType.Attacker, FactionType.Defender}, {FactionType.Defender, FactionType.Attacker},
        };
    }
}
