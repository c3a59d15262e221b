using UnityEngine;

namespace jalnemex.strategy.core.commerce{
    /**
        represents a way to obtain price structure
    */
    public interface IHavePrice{
        /// <summary>
        /// Gets the price structure.
        /// </summary>
        Price GetPrice();
    }

    /**
        represents a way to obtain price structure based on level
    */
    public interface IHavePriceForLevel
    {
        /// <summary>
        /// Gets the price at a given level.
        /// </summary>
        Price GetPrice(int level);
    }
}
