using System.Collections.Generic;

namespace jalnemex.strategy.entity.stealth
{
    /// <summary>
    /// Visibility per entity instance ID, plus a flag that the bulk reveal has already run, and the
    /// per-type stealth rules read from the stealth descriptions.
    /// </summary>
    public class EntityStealthSetModel
    {
        public Dictionary<EntityType, EntityStealthImmutableModel> Descriptions = new Dictionary<EntityType, EntityStealthImmutableModel>();
        public Dictionary<int, bool> InstanceVisibility = new Dictionary<int, bool>();
        public bool AllRevealableVisible;
    }
}
