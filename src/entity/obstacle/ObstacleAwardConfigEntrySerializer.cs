/*
 * Builds an obstacle award entry from one JSON row. Type, currency and experience come from named
 * columns, and the level-to-amount table comes from columns matching Amount(level n). The parser
 * and request are reused across calls, so the request is cleared first and each call's table is
 * turned into its own dictionary. Serialize writes nothing.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.core.collections;
using jalnemex.core.serialization;
using jalnemex.strategy.currency;
using LitJson;

namespace jalnemex.strategy.entity.obstacle
{
    public class ObstacleAwardConfigEntrySerializer : ISerializer<ObstacleAwardConfigEntry>
    {
        private KeyValueCsvParser _keyValueCsvParser;
        private KeyValueCsvParser.Request<int, int> _request;
        
        public ObstacleAwardConfigEntrySerializer()
        {
            _keyValueCsvParser = new KeyValueCsvParser(pattern:"Amount\\(level (\\d+)\\)");
            _request = new KeyValueCsvParser.Request<int, int>()
            {
                KeyParser = int.TryParse,
                ValueParser = JsonDataExtensions.TryParseInt
            };
        }
        
        public void Serialize(ObstacleAwardConfigEntry value, JsonData jsonData)
        {
            
        }

        public ObstacleAwardConfigEntry Deserialize(JsonData jsonData)
        {
            // Clearing first keeps pairs from the previously parsed row out of this entry's table.
            _request.Clear();
            _keyValueCsvParser.Parse(jsonData, _request);
            
            var result = new ObstacleAwardConfigEntry()
            {
                EntityType = jsonData.StringtoEnum<EntityType>("EntityType"),
                Award = _request.ToDict(IntEqualityComparer.Default),
                AwardCurrencyType = jsonData.StringtoEnum<CurrencyType>("CurrencyType"),
                Experience = jsonData.GetByKey("Experience").TryInt(0),
            };
            return result;
        }
    }
}
