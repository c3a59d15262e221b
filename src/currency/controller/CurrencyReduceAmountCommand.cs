/*
 * Takes the injected Amount away from a currency without letting it go below zero, then announces
 * the new total and asks for a save. A type with no instance does nothing and dispatches no
 * signals.
 */
using jalnemex.strategy.currency.controller;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.currency.controller
{
    public class CurrencyReduceAmountCommand : Command
    {
        [Inject]
        public int Amount { get; set; }
        
        [Inject]
        public CurrencyType CurrencyType { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public SaveCurrencySetModelSignal SaveCurrencySetModelSignal { get; set; }

        [Inject]
        public CurrencyAmountChangedSignal CurrencyAmountChangedSignal { get; set; }

        public override void Execute()
        {
            if (CurrencySetModel.CurrencyInstances.ContainsKey(CurrencyType))
            {
                int currentAmount = CurrencySetModel.CurrencyInstances[CurrencyType].Amount;
                currentAmount -= Amount;
                // For example, 30 - 50 = -20, which is clamped to 0.
                CurrencySetModel.CurrencyInstances[CurrencyType].Amount = Mathf.Clamp(currentAmount, 0, int.MaxValue);

                CurrencyAmountChangedSignal.Dispatch(CurrencyType, CurrencySetModel.CurrencyInstances[CurrencyType].Amount);
                SaveCurrencySetModelSignal.Dispatch();
            }
        }
    }
}
