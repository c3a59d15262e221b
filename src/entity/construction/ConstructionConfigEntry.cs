using jalnemex.core;
using jalnemex.strategy.core;
using jalnemex.strategy.core.commerce;

namespace jalnemex.strategy.entity.construction
{
    /// <summary>
    ///     A model describing various properties needed for construction.
    ///     This data should describe both the properties (json data) and what's needed to calculate these properties.
    ///     For instance, since each model pertaining to structures contain a pair of
    ///     EntityType and level. Each of the Construction Time/Price should use this pair to initialize
    ///     the current price of entities to be bought.
    /// </summary>
    public class ConstructionConfigEntry : IHaveID
    {
        /// <summary>
        /// One construction setting per entity type, read only from data.
        /// </summary>
        public EntityType EntityType;
        public DialogType DialogType;
        public global::jalnemex.strategy.currency.CurrencyType CurrencyType;
        /// <summary>
        /// Amount in CurrencyType charged to build.
        /// </summary>
        public int Price;
        public float Time;

        public int ID { get; set; }
    }
}
