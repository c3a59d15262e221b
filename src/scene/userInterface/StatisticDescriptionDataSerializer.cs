/*
 * Reads one JSON row into a StatisticDescriptionData. The EntityAttributeType column is parsed by
 * enum name, and the sprite path and text format are copied as strings. Writing is not supported.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using Assets.Scripts.serialization.universal;
    using core;
    using LitJson;
    using UnityEngine;

    public class StatisticDescriptionDataSerializer : ISerializer<StatisticDescriptionData>
    {
        public const string EntityStatisticType = "EntityAttributeType";
        public const string TextFormat = "Text Format";
        public const string SpritePath = "Icon Sprite Path";

        public void Serialize(StatisticDescriptionData value, JsonData jsonData)
        {
            throw new System.NotSupportedException();
        }

        public StatisticDescriptionData Deserialize(JsonData jsonData)
        {
            var entityStatisticType = EnumParser.Default.GetEnumElementFromName<EntityStatisticType>((jsonData.GetByKey(StatisticDescriptionDataSerializer.EntityStatisticType)).ToString());
            var spritePath = (jsonData.GetByKey(SpritePath)).ToString();
            // Values are taken with ToString, so each field stores the text the JSON value prints
            // as.
            var textFormat = (jsonData.GetByKey(TextFormat)).ToString();

            // ID is left at its default of 0.
            var statisticDescriptionData = new StatisticDescriptionData
            {
                EntityStatisticType = entityStatisticType,
                SpritePath = spritePath,
                TextFormat = textFormat
            };

            return statisticDescriptionData;
        }
    }
}
