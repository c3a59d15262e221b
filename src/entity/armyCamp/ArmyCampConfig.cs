/*
 * Reads army camp configs from JSON rows. The dialog and entity types come from named fields, and
 * capacity per level is gathered from every column whose name matches CapacityRegex. Serializing
 * in the other direction is not supported.
 */
using System;
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.core.serialization;
using Assets.Scripts.serialization.universal;
using LitJson;

namespace jalnemex.strategy.entity.armyCamp
{
    public class ArmyCampConfig : IHaveID
    {
        public int ID { get; set; }
        public DialogType DialogType;
        public EntityType EntityType;
        public IReadOnlyDictionary<int, int> Capacity;
    }

    public class ArmyCampConfigSerializer : ISerializer<ArmyCampConfig>
    {
        /// <summary>
        /// A column named Capacity (Level 3) contributes key 3, with the column's value as the
        /// capacity.
        /// </summary>
        public const string CapacityRegex = @"Capacity \(Level (\d+)\)";
        public KeyValueCsvParser Parser;

        /// <summary>
        /// Every Deserialize call reuses this request, so one serializer instance must not parse
        /// two rows at once.
        /// </summary>
        private readonly KeyValueCsvParser.Request<int, int> _request;

        public ArmyCampConfigSerializer()
        {
            Parser = new KeyValueCsvParser(CapacityRegex);
            _request = new KeyValueCsvParser.Request<int, int>
            {
                Keys = new System.Collections.Generic.List<int>(),
                Values = new System.Collections.Generic.List<int>(),
                KeyParser = int.TryParse,
                ValueParser = JsonDataExtensions.TryParseInt
            };
        }

        public void Serialize(ArmyCampConfig value, JsonData jsonData)
        {
            throw new NotSupportedException();
        }

        public ArmyCampConfig Deserialize(JsonData jsonData)
        {
            // Clearing first keeps the previous row's keys and values out of this one.
            _request.Keys.Clear();
            _request.Values.Clear();
            Parser.Parse(jsonData, _request);

            return new ArmyCampConfig
            {
                DialogType = jsonData.StringtoEnum<DialogType>("DialogType"),
                EntityType = jsonData.StringtoEnum<EntityType>("EntityType"),
                Capacity = new ReadOnlyDictionary<int, int>(_request.Keys, _request.Values, IntEqualityComparer.Default, true)
            };
        }
    }
}
