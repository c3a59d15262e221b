/*
 * Builds the health set from a two-element array: element 0 holds the mutable per-entity records
 * and element 1 the per-type descriptions. Each mutable record's integer key becomes a Building
 * GameEntity with the same ID, stored in a dictionary compared by GameEntityEqualityComparer.
 */
using System.Collections.Generic;
using jalnemex.strategy.core;
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.health {
    public class EntityHealthSetModelDeserializer : IDeserializer<EntityHealthSetModel, string[]> {
        private enum Entry {
            Mutable = 0,
            Immutable
        }

        [Inject] public IdentifiableSetModelDeserializer<EntityHealthMutableModel> mutableDeserializer { get; set; }
        [Inject] public TypeableSetModelDeserializer<EntityHealthImmutableModel> immutableDeserializer { get; set; }

        public EntityHealthSetModel Deserialize(string[] data) {
            var setModel = new EntityHealthSetModel { Instances = new Dictionary<GameEntity, EntityHealthMutableModel>(new GameEntityEqualityComparer()) };
            Deserialize(data, setModel);
            return setModel;
        }

        /// <summary>
        /// Instances must already exist, as the one-argument overload ensures; a key already
        /// present in it makes Add throw.
        /// </summary>
        public void Deserialize(string[] data, EntityHealthSetModel instance) {
            Dictionary<int, EntityHealthMutableModel> mutables = mutableDeserializer.Deserialize(data[(int) Entry.Mutable]);
            foreach (var kvp in mutables) {
                var guid = kvp.Key;
                instance.Instances.Add(new GameEntity() {Type = GameEntityType.Building, ID = guid}, kvp.Value);
            }

            instance.Descriptions = immutableDeserializer.Deserialize(data[(int) Entry.Immutable]);
        }
    }
}
