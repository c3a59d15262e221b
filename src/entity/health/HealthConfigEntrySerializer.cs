/*
 * Reads a health config row from JSON. It takes the entity type by enum name and turns the
 * "Hitpoints (Level N)" columns into a level-to-hitpoints map. Serializing does nothing.
 */
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.core.serialization;
using Assets.Scripts.serialization.universal;
using LitJson;

namespace jalnemex.strategy.entity.health
{
    public class HealthConfigEntrySerializer : ISerializer<HealthConfigEntry>
    {
        /// <summary>
        /// The capture group takes the level digits from a matching column name, and these become
        /// the map key.
        /// </summary>
        private readonly KeyValueCsvParser _parser = new KeyValueCsvParser(@"Hitpoints \(Level (\d+)\)");
        private readonly KeyValueCsvParser.Request<int, int> _request =
            new KeyValueCsvParser.Request<int, int>
            {
                KeyParser = int.TryParse,
                ValueParser = JsonDataExtensions.TryParseInt
            };

        public void Serialize(HealthConfigEntry value, JsonData jsonData)
        {
        }

        public HealthConfigEntry Deserialize(JsonData jsonData) {
            // The request object is shared across calls, so it is cleared first; otherwise levels
            // from the previous row would carry over.
            _request.Clear();
            _parser.Parse(jsonData, _request);

            var entry = new HealthConfigEntry
            {
                EntityType = jsonData.StringtoEnum<EntityType>("EntityType"),
                Health = _request.ToDict(IntEqualityComparer.Default)
            };
            return entry;
        }
    }
}
