/*
 * Builds BuildingCountConfigEntry objects from a JSON row; serializing is not supported and
 * throws. Columns whose names match the "Max Count (Level N)" pattern are parsed into
 * level-to-count pairs, with N as the int key and the column value as the int count. The entity
 * type comes from the EntityType field.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.core.collections;
using jalnemex.core.serialization;
using LitJson;


namespace jalnemex.strategy.entity.count
{
    public class BuildingCountConfigEntrySerializer : ISerializer<BuildingCountConfigEntry>
    {
        private readonly KeyValueCsvParser _keyValueCsvParser;

        /// <summary>
        /// Created once and reused by every Deserialize call, which clears it before parsing so
        /// keys from an earlier row do not carry over.
        /// </summary>
        private KeyValueCsvParser.Request<int, int> _request;

        public BuildingCountConfigEntrySerializer()
        {
            _keyValueCsvParser = new KeyValueCsvParser(@"Max Count \(Level (\d+)\)");

            _request = new KeyValueCsvParser.Request<int, int>
            {
                KeyParser = int.TryParse,
                ValueParser = JsonDataExtensions.TryParseInt
            };
        }

        public void Serialize(BuildingCountConfigEntry value, JsonData jsonData)
        {
            throw new System.NotSupportedException();
        }

        public BuildingCountConfigEntry Deserialize(JsonData jsonData)
        {
            _request.Clear();
            _keyValueCsvParser.Parse(jsonData, _request);

            var entry = new BuildingCountConfigEntry
            {
                EntityType = jsonData.StringtoEnum<EntityType>("EntityType"),
                Counts = new ReadOnlyDictionary<int, int>(_request.Keys, _request.Values, IntEqualityComparer.Default, true)
            };

            return entry;
        }
    }
}
