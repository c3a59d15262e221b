using System.Collections.Generic;

namespace jalnemex.strategy.entity.upgrade
{
    /// <summary>
    /// Set model for defining Entity upgrade immutable data and mutable states. 
    /// </summary>
    public class EntityMaxUpgradeSetModel
    {
        /// <summary>
        /// Filled by the set model deserializer, which replaces the whole dictionary.
        /// </summary>
        public Dictionary<EntityType, EntityMaxUpgradeImmutableModel> Descriptions;

    }      // class EntityMaxUpgradeSetModel

}
