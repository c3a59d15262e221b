/*
 * A record built by StatisticPanelDataSerializer: an entity type, the statistics and upgrade
 * prefab paths, and an ordered list of EntityStatisticType values.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using System.Collections.Generic;
    using entity;
    using jalnemex.core;

    public class StatisticPanelData : IHaveID
    {
        public int ID { get; set; }
        public EntityType EntityType;
        public string StatisticsPrefabPath;
        public string UpgradePrehabPath;
        public IList<EntityStatisticType> Statistics;
    }
}
