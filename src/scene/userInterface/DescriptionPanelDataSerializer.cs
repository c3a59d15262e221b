/*
 * Turns one JSON row into a DescriptionPanelData. The entity type is parsed from its enum name and
 * the two prefab paths are read as text. The targetTypeParser, built from the Statistic Type
 * pattern, is passed to GetEnums to fill Statistics. Only reading is supported; Serialize throws.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using System;
    using Assets.Scripts.serialization.universal;
    using entity;
    using jalnemex.core.serialization;
    using LitJson;
    using UnityEngine;

    public class DescriptionPanelDataSerializer : ISerializer<DescriptionPanelData>
    {
        public const string ENTITY_TYPE = "EntityType";
        public const string STATISTICS_PREFAB_PATH = "Statistic Prefab";
        public const string UPGRADE_PREFAB_PATH = "Upgrade Prefab";
        /// <summary>
        /// Matches keys such as "Statistic Type 3" and captures the number; the ^ and $ anchors
        /// reject keys with extra text around them.
        /// </summary>
        public const string STATISTIC_TYPE = @"^Statistic Type (\d+)$";

        private readonly RowCollectionCsvParser targetTypeParser;

        public DescriptionPanelDataSerializer()
        {
            this.targetTypeParser = new RowCollectionCsvParser(STATISTIC_TYPE);
        }

        public void Serialize(DescriptionPanelData value, JsonData jsonData)
        {
            throw new System.NotSupportedException();
        }

        public DescriptionPanelData Deserialize(JsonData jsonData)
        {
            // Lookups use the exact column names in the constants above, so those strings have to
            // match the row's keys.
            var entityType = EnumParser.Default.GetEnumElementFromName<EntityType>((jsonData.GetByKey(ENTITY_TYPE)).ToString());
            var infoPrefabPath = (jsonData.GetByKey(STATISTICS_PREFAB_PATH)).ToString();
            var upgradePrefabPath = (jsonData.GetByKey(UPGRADE_PREFAB_PATH)).ToString();
            var attributes = jsonData.GetEnums<DescriptionType>(targetTypeParser);
            
            // ID is not assigned here, so it stays 0 until it is set elsewhere.
            var descriptionPanelData = new DescriptionPanelData
            {
                Type = entityType,
                InfoPrefabPath = infoPrefabPath,
                UpgradePrefabPath = upgradePrefabPath,
                Statistics = attributes
            };

            return descriptionPanelData;
        }
    }
}
