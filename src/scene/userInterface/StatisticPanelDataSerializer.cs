/*
 * Turns one JSON row into a StatisticPanelData. It reads the same column keys as
 * DescriptionPanelDataSerializer but fills the list with EntityStatisticType instead of
 * DescriptionType. The entity type is parsed by name, and the two paths are copied as text.
 * Serialize throws NotSupportedException.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using System;
    using Assets.Scripts.serialization.universal;
    using LitJson;
    using UnityEngine;
    using jalnemex.core.serialization;
    using jalnemex.strategy.entity;

    public class StatisticPanelDataSerializer : ISerializer<StatisticPanelData>
    {
        public const string ENTITY_TYPE = "EntityType";
        public const string STATISTICS_PREFAB_PATH = "Statistic Prefab";
        public const string UPGRADE_PREFAB_PATH = "Upgrade Prefab";
        /// <summary>
        /// Matches keys such as "Statistic Type 12" and captures the digits; the anchors reject any
        /// prefix or suffix.
        /// </summary>
        public const string STATISTIC_TYPE = @"^Statistic Type (\d+)$";

        private readonly RowCollectionCsvParser targetTypeParser;

        public StatisticPanelDataSerializer()
        {
            this.targetTypeParser = new RowCollectionCsvParser(STATISTIC_TYPE);
        }

        public void Serialize(StatisticPanelData value, JsonData jsonData)
        {
            throw new System.NotSupportedException();
        }

        public StatisticPanelData Deserialize(JsonData jsonData)
        {
            var entityType = EnumParser.Default.GetEnumElementFromName<EntityType>((jsonData.GetByKey(ENTITY_TYPE)).ToString());
            var statisticsPrefabPath = (jsonData.GetByKey(STATISTICS_PREFAB_PATH)).ToString();
            var upgradePrefabPath = (jsonData.GetByKey(UPGRADE_PREFAB_PATH)).ToString();
            var attributes = jsonData.GetEnums<EntityStatisticType>(targetTypeParser);
            
            // The "Statistic Prefab" column goes into StatisticsPrefabPath here, whereas
            // DescriptionPanelDataSerializer stores it as InfoPrefabPath. ID stays 0.
            var statisticPanelData = new StatisticPanelData
            {
                EntityType = entityType,
                StatisticsPrefabPath = statisticsPrefabPath,
                UpgradePrehabPath = upgradePrefabPath,
                Statistics = attributes
            };

            return statisticPanelData;
        }
    }
}
