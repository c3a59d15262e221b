/*
 * Holds the upgrade config for one entity type: currency, dialog type, upgrade count, instant
 * discount and refunded part. It also holds price and time tables keyed by level, read from
 * columns named "Price (Level N)" and "Time(min) (Level N)". The serializer reuses its parsers and
 * requests and clears them for each row.
 */
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.strategy.currency;
using Assets.Scripts.serialization.universal;
using jalnemex.core.serialization;
using LitJson;

namespace jalnemex.strategy.entity.upgrade
{
    public class UpgradeConfigEntry : IHaveID
    {
        public CurrencyType CurrencyType;
        public EntityType   EntityType;
        public float InstantDiscount;
        public float RefundedPart;
        public int UpgradeCount;
        public IReadOnlyDictionary<int, int>   Price;
        public IReadOnlyDictionary<int, float> Time;
        public DialogType DialogType;

        public int ID { get; set; }

        public bool IsMaxLevelReached(int level)
        {
            // True only at exactly UpgradeCount; a level above it returns false.
            return level == UpgradeCount;
        }

        public float GetUpgradeTimeInSeconds(int level)
        {
            // The table holds minutes, and the result is in seconds: 2.5 minutes gives 150.
            return Time.TryGet(level) * 60;
        }
    }

    public class UpgradeConfigEntrySerializer : ISerializer<UpgradeConfigEntry>
    {
        private KeyValueCsvParser _priceParser;
        private KeyValueCsvParser.Request<int, int> _priceRequest;
        private KeyValueCsvParser _timeParser;
        private KeyValueCsvParser.Request<int, float> _timeRequest;

        public UpgradeConfigEntrySerializer()
        {
            // A column "Price (Level 2)" holding 500 gives Price[2] = 500. The time pattern has no
            // space before "(min)", so it matches "Time(min) (Level 2)".
            _priceParser = new KeyValueCsvParser(@"Price \(Level (\d+)\)");
            _priceRequest = new KeyValueCsvParser.Request<int, int>
            {
                ValueParser = JsonDataExtensions.TryParseInt,
                KeyParser = int.TryParse
            };

            _timeParser = new KeyValueCsvParser(@"Time\(min\) \(Level (\d+)\)");
            _timeRequest = new KeyValueCsvParser.Request<int, float>
            {
                ValueParser = JsonDataExtensions.TryParseFloat,
                KeyParser = int.TryParse
            };
        }

        public void Serialize(UpgradeConfigEntry value, JsonData jsonData) { }

        public UpgradeConfigEntry Deserialize(JsonData jsonData)
        {
            // Both requests are shared across calls, so they are cleared before every row is
            // parsed.
            _priceRequest.Clear();
            _timeRequest.Clear();

            _priceParser.Parse(jsonData, _priceRequest);
            _timeParser.Parse(jsonData, _timeRequest);

            return new UpgradeConfigEntry
            {
                EntityType  = jsonData.StringtoEnum<EntityType>("EntityType"),
                DialogType = jsonData.StringtoEnum<DialogType>("DialogType"),
                CurrencyType = jsonData.StringtoEnum<CurrencyType>("CurrencyType"),
                UpgradeCount = jsonData.GetByKey("Upgrade Count").TryInt(0),
                InstantDiscount = jsonData.GetByKey("Instant Discount").TryFloat(0),
                RefundedPart = jsonData.GetByKey("Refunded part(0-1)").TryFloat(0),
                Price = _priceRequest.ToDict(IntEqualityComparer.Default),
                Time  = _timeRequest.ToDict(IntEqualityComparer.Default)
            };
        }
    }
}
