/*
 * Reads one JSON row into a StatisticFormattingData. The ArmyAttributeType column is parsed by
 * name as a DescriptionType, and the Attribute Name and Text Format columns are copied as strings.
 * Serialize throws.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using Assets.Scripts.serialization.universal;
    using LitJson;
    using UnityEngine;

    public class StatisticFormattingDataSerializer : ISerializer<StatisticFormattingData>
    {
        /// <summary>
        /// The keys are protected, so derived serializers can read the same columns.
        /// </summary>
        protected const string ArmyStatisticType = "ArmyAttributeType";
        protected const string StatisticName = "Attribute Name";
        protected const string StatisticValueFormat = "Text Format";

        public void Serialize(StatisticFormattingData value, JsonData jsonData)
        {
            throw new System.NotSupportedException();
        }

        public StatisticFormattingData Deserialize(JsonData jsonData)
        {
            var armyAttributeType = EnumParser.Default.GetEnumElementFromName<DescriptionType>((jsonData.GetByKey(ArmyStatisticType)).ToString());
            var statisticName = (jsonData.GetByKey(StatisticName)).ToString();
            var statisticValueFormat = (jsonData.GetByKey(StatisticValueFormat)).ToString();
            
            // ID is not assigned, so every result has ID 0 until it is set elsewhere.
            var statisticFormattingData = new StatisticFormattingData
            {
                StatisticName = statisticName,
                StatisticValueFormat = statisticValueFormat,
                Type = armyAttributeType
            };

            return statisticFormattingData;
        }
    }
}
