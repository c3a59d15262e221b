#region

using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.strategy.currency;

#endregion

namespace jalnemex.strategy.entity.collector
{
    /// <summary>
    ///     A config of a collector. This is given from the asset pipeline.
    ///     No runtime value should be stored in this class!
    /// </summary>
    public class CollectorConfigEntry : IHaveID
    {
        /// <summary>
        ///     An enum value that describes what to show when it clicked.
        /// </summary>
        public DialogType DialogType;

        /// <summary>
        ///     The EntityType relative to this
        /// </summary>
        public EntityType EntityType;

        /// <summary>
        ///     Currency type e.g. gold or water.
        /// </summary>
        public CurrencyType CurrencyType;

        /// <summary>
        ///     the storing capacity per level
        /// </summary>
        public IReadOnlyDictionary<int, int> Capacity;

        /// <summary>
        /// Fraction of capacity per level above which a collection counts as worthwhile.
        /// </summary>
        public IReadOnlyDictionary<int, float> CollectionThreshold;

        /// <summary>
        /// Units produced per hour, keyed by level.
        /// </summary>
        public IReadOnlyDictionary<int, float> ProductionRate;

        public int ID { get; set; }
    }
}
