/*
 * Keeps one hint popup for each currency and makes sure at most one of them is open at a time. The
 * CurrencyDisplayOrder list maps each currency to a slot in hintViews by position; a currency that
 * is not in the list, or whose position lies past the end of the array, is silently ignored. The
 * view opens or toggles hints when the currency panel reports a click, closes them when the panel
 * reports a deselect, and hides every hint each time it is enabled.
 */
using jalnemex.strategy.currency;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;
using jalnemex.strategy.animation;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class CurrencyHintPanelView : View
    {
        /// <summary>
        /// The position of each currency in this list is the index of its hint in hintViews, so
        /// both must be ordered the same way in the inspector.
        /// </summary>
        [SerializeField]
        public List<CurrencyType> CurrencyDisplayOrder;
        [SerializeField]
        CurrencyHintView[] hintViews;
        [SerializeField]
        CurrencyPanelView currencyPanelView;
        /// <summary>
        /// Raised by Toggle with the chosen currency so the mediator can refresh that hint's
        /// figures before it becomes visible.
        /// </summary>
        public Action<CurrencyType> UpdateMaxStorage;

        protected override void OnEnable()
        {
            base.OnEnable();
            currencyPanelView.OpenHintClicked += Toggle;
            currencyPanelView.HintDeselected += Hide;
            // Starting with every hint hidden means a hint only opens through a click after the
            // view is enabled.
            for (int i = 0; i < CurrencyDisplayOrder.Count; i++)
            {
                Hide(CurrencyDisplayOrder[i]);
            }
        }

        protected override void OnDisable()
        {
            currencyPanelView.OpenHintClicked -= Toggle;
            currencyPanelView.HintDeselected -= Hide;
            base.OnDisable();
        }

        /// <summary>
        /// IndexOf returns -1 for a currency not in the display order, and the range check then
        /// skips it instead of throwing.
        /// </summary>
        public void SetCurrency(CurrencyType currencyType, int maxAmount, float productionPerHour, int inTreasury)
        {
            var index = CurrencyDisplayOrder.IndexOf(currencyType);
            if (index >= 0 && index < hintViews.Length)
            {
                hintViews[index].SetMaxAmount(maxAmount);
                hintViews[index].SetProductionPerHour(productionPerHour);
                hintViews[index].SetInTreasury(inTreasury);
            }
        }

        /// <summary>
        /// All hints share the same three formats; only the numbers written into them differ.
        /// </summary>
        public void SetFormats(
            string maxFormat,
            string productionPerHourFormat,
            string inTreasuryFormat
        )
        {
            for (int i = 0; i < hintViews.Length; i++)
            {
                hintViews[i].SetMaxFormat(maxFormat);
                hintViews[i].SetProductionPerHourFormat(productionPerHourFormat);
                hintViews[i].SetInTreasuryFormat(inTreasuryFormat);
            }
        }

        /// <summary>
        /// Hides the others first so that at most one hint is visible.
        /// </summary>
        public void Show(CurrencyType currencyType)
        {
            HideAllBut(currencyType);

            var index = CurrencyDisplayOrder.IndexOf(currencyType);
            if (index >= 0 && index < hintViews.Length)
            {
                hintViews[index].Show();
            }
        }

        private void HideAllBut(CurrencyType currencyType)
        {
            foreach (var otherCurrencyType in CurrencyDisplayOrder)
            {
                if (currencyType != otherCurrencyType)
                {
                    var otherIndex = CurrencyDisplayOrder.IndexOf(otherCurrencyType);
                    if (otherIndex >= 0 && otherIndex < hintViews.Length)
                    {
                        hintViews[otherIndex].Hide();
                    }
                }
            }
        }

        public void Hide(CurrencyType currencyType)
        {
            var index = CurrencyDisplayOrder.IndexOf(currencyType);
            if (index >= 0 && index < hintViews.Length)
            {
                hintViews[index].Hide();
            }
        }

        /// <summary>
        /// Unlike Show, this closes an already open hint when the same currency is clicked again.
        /// The refresh event fires before the toggle and only for a currency that has a slot.
        /// </summary>
        public void Toggle(CurrencyType currencyType)
        {
            HideAllBut(currencyType);

            var index = CurrencyDisplayOrder.IndexOf(currencyType);
            if (index >= 0 && index < hintViews.Length)
            {
                UpdateMaxStorage?.Invoke(currencyType);
                hintViews[index].Toggle();
            }
        }
    }
}
