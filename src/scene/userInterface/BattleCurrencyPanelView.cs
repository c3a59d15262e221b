/*
 * Maps each currency to its progress panel from the serialized list and passes maximum and current
 * loot amounts to the matching panel.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.currency;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleCurrencyPanelView : View
    {
        [SerializeField] private EarnedCurrencyPanel[] currencyPanels = default;

        private Dictionary<CurrencyType, CurrencyProgressView> earnedLootPanels = new Dictionary<CurrencyType, CurrencyProgressView>();

        /// <summary>
        /// A currency listed twice in the serialized panels makes Dictionary.Add throw, so each
        /// currency may appear only once.
        /// </summary>
        protected override void Awake()
        {
            // Filled before base.Awake registers the view, as the mediator sets the starting
            // amounts on register.
            for (int i = 0; i < currencyPanels.Length; i++)
                earnedLootPanels.Add(currencyPanels[i].CurrencyType, currencyPanels[i].Panel);

            base.Awake();
        }

        /// <summary>
        /// In both setters, a currency with no panel or with a null panel is skipped without an
        /// error.
        /// </summary>
        internal void SetMaxEarnedLoot(CurrencyType currencyType, int maxEarnedLoot)
        {
            if (earnedLootPanels.ContainsKey(currencyType) &&
                earnedLootPanels[currencyType] != null)
                earnedLootPanels[currencyType].SetMaxAmount(maxEarnedLoot);
        }

        internal void SetEarnedLoot(CurrencyType currencyType, int earnedLoot)
        {
            if (earnedLootPanels.ContainsKey(currencyType) &&
                earnedLootPanels[currencyType] != null)
                earnedLootPanels[currencyType].SetAmount(earnedLoot);
        }

        /// <summary>
        /// Inspector entry that pairs a currency with the panel that displays it.
        /// </summary>
        [Serializable]
        public class EarnedCurrencyPanel
        {
            public CurrencyType CurrencyType;
            public CurrencyProgressView Panel;
        }
    }
}
