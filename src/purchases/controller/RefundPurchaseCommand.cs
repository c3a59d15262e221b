/*
 * Credits a refund back to the player's currency, capped by the space left in storage for it.
 * CurrencyIncreaseAmountSignal is dispatched only when the capped amount is above zero.
 */
using UnityEngine;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.entity.storage;
using strange.extensions.command.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class RefundPurchaseCommand : Command
    {
        [Inject]
        public IRefundable Refundable { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public CurrencyIncreaseAmountSignal CurrencyIncreaseAmountSignal { get; set; }
       
        public override void Execute()
        {
            int currencyAmount = CurrencySetModel.GetCurrencyAmount(Refundable.CurrencyType);
            int combinedCapacity = StorageSetModel.GetCombinedCapacity(Refundable.CurrencyType);
            int clampedAmount = 0;
            // Below capacity, the refund is clamped to the free space: 800 held of 1000 with a
            // refund of 500 adds 200. At capacity nothing is added. Above capacity the full amount
            // passes. A negative amount never dispatches.
            if (currencyAmount > combinedCapacity)
            {
                clampedAmount = Refundable.Amount;
            }
            else if (currencyAmount < combinedCapacity)
            {
                int fill = combinedCapacity-currencyAmount;
                clampedAmount = Mathf.Clamp(Refundable.Amount, 0, fill);
            }
            else if (currencyAmount == combinedCapacity)
            {
                clampedAmount = 0;
            }
            if (clampedAmount > 0)
            {
                CurrencyIncreaseAmountSignal.Dispatch(Refundable.CurrencyType, clampedAmount);
            }
        }
    }
}
