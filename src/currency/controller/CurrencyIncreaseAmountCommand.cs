/*
 * Adds the injected Amount to a currency. Experience is sent to AddExperienceSignal instead and is
 * never stored as a currency. For other types it updates the stored model, announces the new
 * total, and then asks for the amounts to be saved.
 */
using jalnemex.strategy.currency.controller;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.currency.controller
{
    public class CurrencyIncreaseAmountCommand : Command
    {
        [Inject]
        public CurrencyType CurrencyType { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public SaveCurrencySetModelSignal SaveCurrencySetModelSignal { get; set; }

        [Inject]
        public CurrencyAmountChangedSignal currencyAmountChangedSignal { get; set; }
        
        [Inject]
        public jalnemex.strategy.experience.AddExperienceSignal AddExperienceSignal { get; set; }

        [Inject]
        public int Amount { get; set; }

        public override void Execute()
        {
            if (CurrencyType == CurrencyType.Experience)
            {
                AddExperienceSignal.Dispatch(Amount);
                return;
            }
            // The indexer throws KeyNotFoundException for a type with no instance. There is no
            // clamp here, so a negative Amount lowers the total.
            CurrencySetModel.CurrencyInstances[CurrencyType].Amount += Amount;

            currencyAmountChangedSignal.Dispatch(CurrencyType, CurrencySetModel.CurrencyInstances[CurrencyType].Amount);
            SaveCurrencySetModelSignal.Dispatch();
        }
    }
}
