/*
 * Reads a collector config entry from JSON; writing is not supported. Three key-value CSV parsers
 * each match keys such as Capacity(Level3) and capture the level number. They fill reusable
 * request objects, which are cleared at the start of every Deserialize. The requests are then
 * turned into level-keyed dictionaries for capacity, collection threshold and production rate.
 */
#region

using System;
using jalnemex.core.collections;
using Assets.Scripts.serialization.universal;
using jalnemex.core.serialization;
using LitJson;

#endregion

namespace jalnemex.strategy.entity.collector
{
    public class CollectorConfigEntrySerializer : ISerializer<CollectorConfigEntry>
    {
        public const string CapacityRegex = @"Capacity\(Level(\d+)\)";
        public const string ProductionRateRegex = @"ProductionRate\(Level(\d+)\)";
        public const string ThresholdRegex = @"CollectionThreshold\(Level(\d+)\)";

        /// <summary>
        /// CollectionParser reads the ProductionRate keys, not the CollectionThreshold keys;
        /// ThresholdParser reads those.
        /// </summary>
        public KeyValueCsvParser CapacityParser;
        public KeyValueCsvParser CollectionParser;
        public KeyValueCsvParser ThresholdParser;

        /// <summary>
        /// These requests are reused across calls, so Deserialize clears them first to keep values
        /// from the previous entry from carrying over.
        /// </summary>
        private KeyValueCsvParser.Request<int, int> _capacityRequest;
        private KeyValueCsvParser.Request<int, float> _productionParser;
        private KeyValueCsvParser.Request<int, float> _thresholdParser;

        public CollectorConfigEntrySerializer()
        {
            CapacityParser = new KeyValueCsvParser(CapacityRegex);
            CollectionParser = new KeyValueCsvParser(ProductionRateRegex);
            ThresholdParser = new KeyValueCsvParser(ThresholdRegex);

            // Keys are parsed with int.TryParse from the captured level digits; capacity values
            // are ints, while production and threshold values are floats.
            _capacityRequest = new KeyValueCsvParser.Request<int, int>
            {
                KeyParser = int.TryParse,
                ValueParser = JsonDataExtensions.TryParseInt
            };

            _productionParser = new KeyValueCsvParser.Request<int, float>
            {
                KeyParser = int.TryParse,
                ValueParser = JsonDataExtensions.TryParseFloat
            };

            _thresholdParser = new KeyValueCsvParser.Request<int, float>
            {
                KeyParser = int.TryParse,
                ValueParser = JsonDataExtensions.TryParseFloat
            };
        }

        public void Serialize(CollectorConfigEntry value, JsonData jsonData)
        {
            throw new NotSupportedException();
        }

        public CollectorConfigEntry Deserialize(JsonData jsonData)
        {
            // Without these Clear calls, levels from the previously deserialized entry would
            // remain in the resulting dictionaries.
            _capacityRequest.Clear();
            _productionParser.Clear();
            _thresholdParser.Clear();

            CapacityParser.Parse(jsonData, _capacityRequest);
            CollectionParser.Parse(jsonData, _productionParser);
            ThresholdParser.Parse(jsonData, _thresholdParser);

            var entry = new CollectorConfigEntry
            {
                EntityType = jsonData.StringtoEnum<EntityType>("EntityType"),
                CurrencyType = jsonData.StringtoEnum<currency.CurrencyType>("CurrencyType"),
                DialogType = jsonData.StringtoEnum<DialogType>("DialogType"),
                Capacity = _capacityRequest.ToDict(IntEqualityComparer.Default),
                CollectionThreshold = _thresholdParser.ToDict(IntEqualityComparer.Default),
                ProductionRate = _productionParser.ToDict(IntEqualityComparer.Default)
            };

            return entry;
        }
    }
}
