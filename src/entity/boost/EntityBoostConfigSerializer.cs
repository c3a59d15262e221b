/*
 * Reads a boost configuration from a JSON row, collecting per-level costs from the fields whose
 * names match a level pattern; writing back is not supported and throws.
 */
namespace jalnemex.strategy.entity.boost
{
    using System.Collections.Generic;
    using Assets.Scripts.serialization.universal;
    using jalnemex.core.serialization;
    using currency;
    using LitJson;

    public class EntityBoostConfigSerializer : ISerializer<EntityBoostConfig>
    {
        /// <summary>
        /// This request is reused across calls, and its key and value lists are cleared before
        /// every parse so that costs from an earlier row never mix into the next one.
        /// </summary>
        private readonly KeyValueCsvParser.Request<int, int> _request;
        private readonly KeyValueCsvParser Parser;

        /// <summary>
        /// Matches names such as "Cost (Level 3)" and captures 3, which KeyParser (int.TryParse)
        /// turns into the level key; values go through TryParseInt.
        /// </summary>
        public const string CostReges = @"Cost \(Level (\d+)\)";

        public EntityBoostConfigSerializer()
        {
            Parser = new KeyValueCsvParser(CostReges);

            _request = new KeyValueCsvParser.Request<int, int>
            {
                Keys = new List<int>(),
                Values = new List<int>(),
                KeyParser = int.TryParse,
                ValueParser = JsonDataExtensions.TryParseInt
            };
        }

        public void Serialize(EntityBoostConfig value, JsonData jsonData)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// The fixed fields are read by exact key: "TimeDurationInHours" gives the duration and
        /// "Required Level(HQ)" gives the unlock level. Cost pairs the parsed level keys with their
        /// values.
        /// </summary>
        public EntityBoostConfig Deserialize(JsonData jsonData)
        {
            _request.Keys.Clear();
            _request.Values.Clear();
            Parser.Parse(jsonData, _request);

            return new EntityBoostConfig
            {
                EntityType = jsonData.StringtoEnum<EntityType>("EntityType"),
                CurrencyType = jsonData.StringtoEnum<CurrencyType>("CurrencyType"),
                Multiplier = jsonData.GetByKey("Multiplier").TryFloat(),
                TimeDuration = jsonData.GetByKey("TimeDurationInHours").TryFloat(),
                UnlockLevel = jsonData.GetByKey("Required Level(HQ)").TryInt(),
                Cost = new jalnemex.core.collections.ReadOnlyDictionary<int, int>(_request.Keys, _request.Values, null, true)
            };
        }
    }
}
