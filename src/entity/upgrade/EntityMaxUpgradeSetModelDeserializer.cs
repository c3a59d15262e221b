/*
 * Builds an EntityMaxUpgradeSetModel by passing the first string of the input, which holds the
 * whole immutable-data text, to the injected typeable set deserializer.
 */
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.upgrade
{
    public class EntityMaxUpgradeSetModelDeserializer : IDeserializer<EntityMaxUpgradeSetModel, string[]>
    {
        private enum Entry
        {
            Immutable,
        }
        #region Injects
        [Inject] public TypeableSetModelDeserializer<EntityMaxUpgradeImmutableModel> immutableDeserializer { get; set; }
        #endregion

        #region Public functions
        public EntityMaxUpgradeSetModel Deserialize(string[] data)
        {
            var instance = new EntityMaxUpgradeSetModel();
            Deserialize(data, instance);
            return instance;
        }
        public void Deserialize(string[] data, EntityMaxUpgradeSetModel instance)
        {
           // Replaces Descriptions with a new dictionary from that deserializer; elements after
           // index 0 are ignored.
           instance.Descriptions = immutableDeserializer.Deserialize(data[(int)Entry.Immutable]);
        }
        #endregion // Public functions
    } // class EntityMaxUpgradeSetModelDeserializer
}
