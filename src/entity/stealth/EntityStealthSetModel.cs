using System.Collections.Generic;

namespace jalnemex.strategy.entity.stealth
{
    /// <summary>
    /// Visibility per entity instance ID, plus a flag that the bulk reveal has already run.
    /// </summary>
    public class EntityStealthSetModel
    {
        public Dictionary<int, bool> InstanceVisibility = new Dictionary<int, bool>();
        public bool AllRevealableVisible;
    }
}
