/*
 * Parses one CSV row into an EntityHealthMutableModel, taking column 0 as the integer ID and
 * column 1 as the current hitpoints.
 */
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.health {
    public class EntityHealthMutableModelDeserializer : IDeserializer<EntityHealthMutableModel, string[]> {
        private enum EntryColumns {
            ID = 0,
            Hitpoints
        }

        public EntityHealthMutableModel Deserialize(string[] data) {
            int                    id       = int.Parse(data[(int) EntryColumns.ID]);
            EntityHealthMutableModel mutableModel = new EntityHealthMutableModel(id);
            Deserialize(data, mutableModel);
            return mutableModel;
        }

        public void Deserialize(string[] data, EntityHealthMutableModel instance) {
            // No culture is passed, so the decimal separator follows the current culture.
            instance.Hitpoints = float.Parse(data[(int) EntryColumns.Hitpoints]);
        }
    }
}
