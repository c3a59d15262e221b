/*
 * Merges several per-currency debug panels into one view by hooking this view's two request events
 * to every panel's add and remove events while the view is enabled.
 */
using jalnemex.strategy.currency;
using strange.extensions.mediation.impl;
using UnityEngine;
using System;


namespace jalnemex.strategy.scene.test
{
    public class CurrencyDebugPanelView : View
    {
        public event Action<CurrencyType, int> AddCurrencyRequest;
        public event Action<CurrencyType, int> RemoveCurrencyRequest;

        [SerializeField] private CurrencyDebugPanel[] _currencyDebugButtons;

        protected override void OnEnable()
        {
            base.OnEnable();

            foreach (var debugButton in _currencyDebugButtons)
            {
                // This adds the event's current delegate list, not the event itself. Handlers
                // attached to AddCurrencyRequest or RemoveCurrencyRequest after this point are
                // therefore not reached until the view is disabled and enabled again. If nothing
                // is subscribed yet, null is added and clicks are not forwarded.
                debugButton.OnAddButtonClicked += AddCurrencyRequest;
                debugButton.OnRemoveButtonClicked += RemoveCurrencyRequest;
            }
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            
            foreach (var debugButton in _currencyDebugButtons)
            {
                debugButton.OnAddButtonClicked -= AddCurrencyRequest;
                debugButton.OnRemoveButtonClicked -= RemoveCurrencyRequest;
            }
        }
    }
}
