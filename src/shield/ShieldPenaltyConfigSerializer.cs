/*
 * Builds penalty models from JSON rows. Columns named like "Time(hours) (Attack N)" are collected
 * by a regex-driven key/value parser into attack index to hours pairs, which become a read-only
 * dictionary next to the state type and the MaxAttacks value. The request lists are reused across
 * calls, so Deserialize clears them first, and one instance must not run two deserializations at
 * once.
 */
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.core.serialization;
using LitJson;

namespace jalnemex.strategy.shield
{
    public class ShieldPenaltyConfigSerializer : ISerializer<ShieldPenaltyImmutableModel>
    {
        /// <summary>
        /// Group 1 captures the attack number, so "Time(hours) (Attack 2)" yields key 2.
        /// </summary>
        private const string TargetTypeRegex = @"^Time\(hours\) \(Attack (\d+)\)$";

        private readonly KeyValueCsvParser _timesParser;

        private readonly KeyValueCsvParser.Request<int, float> _request;

        public ShieldPenaltyConfigSerializer()
        {
            _timesParser = new KeyValueCsvParser(TargetTypeRegex);

            // Keys are parsed with int.TryParse and values with the JSON float conversion.
            _request = new KeyValueCsvParser.Request<int, float>()
            {
                Keys = new List<int>(),
                Values = new List<float>(),
                KeyParser = int.TryParse,
                ValueParser = JsonDataExtensions.ToFloat
            };
        }

        /// <summary>
        /// Only reading is supported.
        /// </summary>
        public void Serialize(ShieldPenaltyImmutableModel value, JsonData jsonData)
        {
            throw new System.NotSupportedException();
        }

        public ShieldPenaltyImmutableModel Deserialize(JsonData jsonData)
        {
            // Cleared so that pairs from the previous row do not leak into this one.
            _request.Values.Clear();
            _request.Keys.Clear();
            
            _timesParser.Parse(jsonData, _request);

            var readOnlyTimesInHours = new ReadOnlyDictionary<int, float>(
                _request.Keys, _request.Values, null, true);

            var defenseConfigModel = new ShieldPenaltyImmutableModel()
            {
                StateType = jsonData.StringtoEnum<ShieldStateType>("ShieldStateType"),
                AttackCount = jsonData.GetByKey("MaxAttacks").TryInt(0),
                TimesInHours = readOnlyTimesInHours,
            };

            return defenseConfigModel;
        }
    }
}
