/*
 * Turns one CSV row into an EntityFactionMutableModel: column 0 is parsed as the integer ID and
 * column 1 as a FactionType name through EnumParser.
 */
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.faction {
    public class EntityFactionMutableModelDeserializer : IDeserializer<EntityFactionMutableModel, string[]> {
        private enum EntryColumns {
            ID = 0,
            FactionType
        }

        [Inject] public EnumParser EnumParser { get; set; }

        public EntityFactionMutableModel Deserialize(string[] data) {
            int                        id       = int.Parse(data[(int) EntryColumns.ID]);
            EntityFactionMutableModel mutableModel = new EntityFactionMutableModel(id);
            Deserialize(data, mutableModel);
            return mutableModel;
        }

        /// <summary>
        /// Only FactionType is rewritten, so this can refresh an existing record without changing
        /// its ID.
        /// </summary>
        public void Deserialize(string[] data, EntityFactionMutableModel instance) {
            instance.FactionType = EnumParser.GetEnumElementFromName<FactionType>(data[(int) EntryColumns.FactionType]);
        }
    }
}
