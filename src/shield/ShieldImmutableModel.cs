/*
 * Config entry for one shield type: whether it can be bought, its cooldown, currency and price,
 * the hours it grants and the state it puts the shield into. ShieldConfigSerializer fills it.
 */
using System;
using jalnemex.core;
using jalnemex.strategy.currency;

namespace jalnemex.strategy.shield
{
    public class ShieldImmutableModel : IHaveID
	{
        public int ID
        {
            get;
            set;
        }

        public bool AvailableForPurchase;
        public float CooldownInHours;
        public CurrencyType CurrencyType;
        public float DurationInHours;
        public int Price;
        public ShieldStateType ShieldStateType;
        public ShieldType Type;
	}
}
