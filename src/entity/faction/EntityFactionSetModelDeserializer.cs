/*
 * Builds an EntityFactionSetModel from serialized text by delegating to the injected identifiable
 * set deserializer, whose ID-keyed dictionary becomes Instances.
 */
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.faction {
    public class EntityFactionSetModelDeserializer : IDeserializer<EntityFactionSetModel, string> {
        [Inject] public IdentifiableSetModelDeserializer<EntityFactionMutableModel> mutableDeserializer { get; set; }

        public EntityFactionSetModel Deserialize(string data) {
            var setModel = new EntityFactionSetModel();
            Deserialize(data, setModel);
            return setModel;
        }

        /// <summary>
        /// Instances is replaced wholesale rather than merged; AttackMap keeps its initial value.
        /// </summary>
        public void Deserialize(string data, EntityFactionSetModel instance) {
            instance.Instances = mutableDeserializer.Deserialize(data);
        }
    }
}
