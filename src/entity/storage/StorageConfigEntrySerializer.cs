/*
 * Builds a StorageConfigEntry from one JSON row. The currency, entity and dialog enums are read
 * from named fields, and the capacity map is taken from the columns that match the parser's
 * pattern.
 */
using jalnemex.core.serialization;
using LitJson;
using Assets.Scripts.serialization.universal;
using jalnemex.core.collections;

namespace jalnemex.strategy.entity.storage
{
    public class StorageConfigEntrySerializer : Assets.Scripts.serialization.universal.ISerializer<StorageConfigEntry>
    {
        KeyValueCsvParser _parser;
        KeyValueCsvParser.Request<int, int> _request;

        public StorageConfigEntrySerializer()
        {
            // Columns named "Capacity" plus a number match the pattern, and the captured number is
            // parsed as the int key. The map is therefore keyed by that number, and
            // StorageSetModel reads it by entity level.
            _parser = new KeyValueCsvParser("Capacity (\\d+)");
            _request = new KeyValueCsvParser.Request<int, int> { ValueParser = JsonDataExtensions.TryParseInt, KeyParser = int.TryParse };
        }

        public void Serialize(StorageConfigEntry value, JsonData jsonData)
        {
        }

        public StorageConfigEntry Deserialize(JsonData jsonData)
        {
            // The request is reused across calls, so it is cleared first to keep entries from an
            // earlier row out of this one.
            _request.Clear();
            _parser.Parse(jsonData, _request);

            return new StorageConfigEntry
            {
                Entry = new StorageTypeEntry
                {
                    CurrencyType = jsonData.StringtoEnum<strategy.currency.CurrencyType>("CurrencyType"),
                    EntityType = jsonData.StringtoEnum<EntityType>("EntityType"),
                },
                DialogType = jsonData.StringtoEnum<DialogType>("DialogType"),
                Capacity = _request.ToDict(IntEqualityComparer.Default)
            };
        }
    }
}
