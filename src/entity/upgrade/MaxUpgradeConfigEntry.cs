/*
 * Holds one config row per entity type, mapping integer keys taken from columns named like
 * "MaxUpgrade(HqLvl N)" to integer values. The serializer only reads; Serialize writes nothing.
 */
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.core.collections;
using Assets.Scripts.serialization.universal;
using jalnemex.core.serialization;
using LitJson;

namespace jalnemex.strategy.entity.upgrade
{
    public class MaxUpgradeConfigEntry : IHaveID
    {
        public EntityType EntityType;
        public List<int> MaxUpgrades;
        public jalnemex.core.collections.IReadOnlyDictionary<int, int> MaxUpgrade;

        public int ID { get; set; }
    }

    public class MaxUpgradeConfigEntrySerializer : ISerializer<MaxUpgradeConfigEntry>
    {
        private KeyValueCsvParser _keyValueCsvParser;
        private KeyValueCsvParser.Request<int, int> _request;

        public MaxUpgradeConfigEntrySerializer()
        {
            // The digits captured by the pattern are parsed as the key and the column's value as
            // the int. A column "MaxUpgrade(HqLvl 3)" holding 2 gives the entry 3 → 2.
            _keyValueCsvParser = new KeyValueCsvParser(@"MaxUpgrade\(HqLvl (\d+)\)");
            _request = new KeyValueCsvParser.Request<int, int>
            {
                KeyParser = int.TryParse,
                ValueParser = JsonDataExtensions.TryParseInt
            };
        }

        public void Serialize(MaxUpgradeConfigEntry value, JsonData jsonData) { }

        public MaxUpgradeConfigEntry Deserialize(JsonData jsonData)
        {
            // The parser and request are reused for every row, so clearing first keeps the
            // previous row's entries out. It also means one serializer must not deserialize two
            // rows at once.
            _request.Clear();
            _keyValueCsvParser.Parse(jsonData, _request);

            return new MaxUpgradeConfigEntry
            {
                EntityType  = jsonData.StringtoEnum<EntityType>("EntityType"),
                MaxUpgrade = _request.ToDict(IntEqualityComparer.Default)
            };
        }
    }
}
