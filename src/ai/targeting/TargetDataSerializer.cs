/*
 * Builds a TargetData from one JSON row; writing is not supported. The ID is read as an integer
 * and the entity type by name through this serializer's own EnumParser. Every column matching the
 * TargetType pattern is folded into the TargetType flags.
 */
using System;
using Assets.Scripts.serialization.universal;
using jalnemex.core.serialization;
using jalnemex.strategy.entity;
using LitJson;

namespace jalnemex.strategy.ai.targeting
{
    public class TargetDataSerializer : ISerializer<TargetData>
    {
        public const string EntityType = "EntityType";
        public const string ID = "ID";
        /// <summary>
        /// The numeric suffix is optional, so both TargetType and TargetType3 match.
        /// </summary>
        public const string TargetTypeRegex = "^TargetType(\\d+)?$";

        private readonly RowCollectionCsvParser targetTypeParser;

        private readonly EnumParser _enumParser;

        public TargetDataSerializer()
        {
            _enumParser = new EnumParser();
            targetTypeParser = new RowCollectionCsvParser(TargetTypeRegex);
        }

        public void Serialize(TargetData value, JsonData jsonData)
        {
            throw new NotSupportedException();
        }

        public TargetData Deserialize(JsonData jsonData)
        {
            var result = new TargetData()
            {
                ID = (int)jsonData.GetByKey(ID).TryInt(),
                EntityType = _enumParser.GetEnumElementFromName<EntityType>(jsonData[EntityType].ToString()),
                TargetType = jsonData.FillFlags<TargetType>(targetTypeParser),
            };

            return result;
        }
    }
}
