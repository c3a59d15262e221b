/*
 * Keeps the battle loot panel in step with BattleModel. On register, each currency in the model's
 * list gets its maximum and its base amount. After that, each loot-change signal shows base plus
 * earned for the currency it names.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.scene.battlesite;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleCurrencyPanelMediator : Mediator
    {
        [Inject] public BattleCurrencyPanelView View { get; set; }
        [Inject] public BattleModel BattleModel { get; set; }
        [Inject] public EarnedLootAmountChangedSignal EarnedLootAmountChangedSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            SetCurrencyAmounts();

            EarnedLootAmountChangedSignal.AddListener(HandleEarnedLootAmountChangedSignal);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EarnedLootAmountChangedSignal.RemoveListener(HandleEarnedLootAmountChangedSignal);
        }

        /// <summary>
        /// Currencies with no earned entry are ignored; for the others, a base of 500 with 120
        /// earned is shown as 620.
        /// </summary>
        private void HandleEarnedLootAmountChangedSignal(CurrencyType currencyType)
        {
            if (BattleModel.EarnedResources.ContainsKey(currencyType))
                View.SetEarnedLoot(currencyType, BattleModel.BaseResources[currencyType] + BattleModel.EarnedResources[currencyType]);
        }

        /// <summary>
        /// BaseResources and ResourceMaximums are indexed for every listed currency, so each of
        /// them needs an entry.
        /// </summary>
        private void SetCurrencyAmounts()
        {
            for (int i = 0; i < BattleModel.CurrencyTypes.Count; i++)
            {
                CurrencyType currencyType = BattleModel.CurrencyTypes[i];
                View.SetMaxEarnedLoot(currencyType, BattleModel.ResourceMaximums[currencyType]);
                View.SetEarnedLoot(currencyType, BattleModel.BaseResources[currencyType]);
            }
        }
    }
}
