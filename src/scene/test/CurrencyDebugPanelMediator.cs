/*
 * Bridges the currency debug view to the currency signals. Each add request from the view is
 * dispatched as an increase signal and each remove request as a reduce signal, with the currency
 * type and amount unchanged. Handlers are attached in OnRegister and detached in OnRemove, so
 * requests are forwarded only while the mediator is registered.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using strange.extensions.mediation.impl;


namespace jalnemex.strategy.scene.test
{
    public class CurrencyDebugPanelMediator : Mediator
    {
        [Inject] public CurrencyDebugPanelView View { get; set; }
        [Inject] public CurrencyIncreaseAmountSignal CurrencyIncreaseAmountSignal { get; set; }
        [Inject] public CurrencyReduceAmountSignal CurrencyReduceAmountSignal { get; set; }

        public override void OnRegister()
        {
            View.AddCurrencyRequest += HandleAddCurrencyRequest;
            View.RemoveCurrencyRequest += HandleRemoveCurrencyRequest;
        }
        
        public override void OnRemove()
        {
            View.AddCurrencyRequest -= HandleAddCurrencyRequest;
            View.RemoveCurrencyRequest -= HandleRemoveCurrencyRequest;
        }

        private void HandleAddCurrencyRequest(CurrencyType currencyType, int amount)
        {
            // The amount is passed on as received; any check for positive values happens in the
            // individual panels before the request reaches this mediator.
            CurrencyIncreaseAmountSignal.Dispatch(currencyType, amount);
        }
        
        private void HandleRemoveCurrencyRequest(CurrencyType currencyType, int amount)
        {
            CurrencyReduceAmountSignal.Dispatch(currencyType, amount);
        }
    }
}
