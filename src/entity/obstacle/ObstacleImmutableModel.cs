/*
 * Per-type obstacle removal settings, loaded by ObstacleConfigSerializer and read when buying or
 * refunding a removal.
 */
using jalnemex.core;
using jalnemex.strategy.currency;
using UnityEngine;

namespace jalnemex.strategy.entity.obstacle
{
    public class ObstacleImmutableModel : IHaveID
    {
        public EntityType EntityType;
        public int RefundedAmount;
        public CurrencyType RemovalCurrencyType;
        public int RemovalPrice;
        public float RemovalTimeInSeconds;
        public DialogType DialogType;
        public int ID { get; set; }
    }
}
