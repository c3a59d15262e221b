/*
 * A plain record built by DescriptionPanelDataSerializer: an entity type, two prefab paths and a
 * list of DescriptionType values.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using System.Collections.Generic;
    using entity;
    using jalnemex.core;

    public class DescriptionPanelData : IHaveID
    {
        public int ID { get; set; }
        public IList<DescriptionType> Statistics;
        public string InfoPrefabPath;
        public string UpgradePrefabPath;
        public EntityType Type;
    }
}
