/*
 * Builds an unlock record from a CSV row: column 0 names the entity type, read through EnumParser,
 * and column 1 is the unlock level. The one-argument overload creates the record from the type and
 * then fills it through the two-argument overload, which only sets the level and throws if that
 * column is not an integer.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.boost
{
    public class EntityBoostUnlockImmutableModelDeserializer : IDeserializer<EntityBoostUnlockImmutableModel, string[]>
    {
        private enum EntryColumns
        {
            Type = 0, UnlockLevel = 1
        };

        [Inject]
        public EnumParser EnumParser { get; set; }

        public EntityBoostUnlockImmutableModel Deserialize(string[] data)
        {
            EntityType entityType = this.EnumParser.GetEnumElementFromName<EntityType>(data[(int)EntryColumns.Type]);
            EntityBoostUnlockImmutableModel result = new EntityBoostUnlockImmutableModel(entityType);
            Deserialize(data, result);
            return result;
        }

        public void Deserialize(string[] data, EntityBoostUnlockImmutableModel instance)
        {
            instance.UnlockLevel = int.Parse(data[(int)EntryColumns.UnlockLevel]);
        }
    }
}
