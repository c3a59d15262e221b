/*
 * Gold prices per level for one entity type, read by level index.
 */
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.strategy.core.commerce;


namespace jalnemex.strategy.entity.defence
{
    public class BombDefenceData : IHaveID, IHavePriceForLevel
    {
        public EntityType EntityType;
        public List<Price> Prices;


        public int ID { get; set; }


        /// <summary>
        /// Levels past the end of the list give Price.Empty; with three prices, for example, level
        /// 3 is empty.
        /// </summary>
        public Price GetPrice(int level)
        {
            if (Prices.Count > level)
                return Prices[level];

            return Price.Empty;
        }
    }
}
