/*
 * Prices an instant upgrade of the research selected in Selection and requests it as a Ruby
 * purchase. Army troop research reads the selected troop's upgrade config, and other types read
 * their cost descriptions. The research price is converted through PurchaseModel and the time
 * through TimeConversionSetModel. Their sum is discounted and rounded up. The purchase carries
 * InstantResearchUpgradePuchaseConfirmedSignal with the research type and target ID.
 */
using jalnemex.core.collections;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.currency;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.services;
using UnityEngine;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class RequestSelectedResearchInstantUpgradePurchaseCommand : Command
    {
        [Inject]
        public EntityService EntityService { get; set; }
        [Inject]
        public Selection Selection { get; set; }
        [Inject]
        public ResearchService ResearchService { get; set; }
		[Inject]
		public jalnemex.strategy.entity.upgrade.EntityUpgradeService EntityUpgradeService { get; set; }
        [Inject]
        public TimeConversionSetModel TimeConversionSetModel { get; set; }
        [Inject]
        public PurchaseModel PurchaseModel { get; set; }
        [Inject]
        public PurchaseController PurchaseController { get; set; }
        [Inject]
        public InstantResearchUpgradePuchaseConfirmedSignal InstantResearchUpgradePuchaseConfirmedSignal { get; set; }
        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

        public override void Execute()
        {
            var researchType = Selection.SelectedResearch;
            var unitType = Selection.SelectedTroopType;
            float researchTimeInMinutes = 0;
            var researchCurrency = CurrencyType.None;
            var researchPrice = 0;
            var currentResearchLevel = 0;
            var maxResearchLevel = 0;
            // Only the troop branch sets a target, so other research types send -1.
            var targetID = -1;
            float reduction = 0;

            switch (researchType)
            {
                case ResearchType.ArmyTroop:
                    var unitTypeData = UnitTypeDatas.GetByOwner(unitType);
                    currentResearchLevel = unitTypeData.Level;
                    // Both time and price use the level being reached here, while the default
                    // branch indexes by the current level.
                    var targetResarchLevel = currentResearchLevel + 1;
                    var upgradeConfig = EntityUpgradeService.GetUpgradeConfigEntry(unitTypeData.EntityType);
                    researchTimeInMinutes = ResearchService.GetReducedArmyResearchTime(upgradeConfig.Time.TryGet(targetResarchLevel));
                    researchCurrency = upgradeConfig.CurrencyType;
                    researchPrice = upgradeConfig.Price.TryGet(targetResarchLevel);
                    reduction = upgradeConfig.InstantDiscount;
                    // The troop cap is the highest level present in the upgrade price table.
                    maxResearchLevel = upgradeConfig.Price.GetMaxKey();
                    targetID = unitTypeData.ID;
                    break;
                default:
                    var costDescriptions = ResearchService.GetCostDescriptions(researchType);
                    currentResearchLevel = ResearchService.GetResearchLevel(researchType);
                    researchTimeInMinutes = costDescriptions.Time.TryGet(currentResearchLevel);
                    researchCurrency = costDescriptions.CurrencyType;
                    researchPrice = costDescriptions.Price.TryGet(currentResearchLevel);
                    reduction = costDescriptions.InstantDiscount;
                    maxResearchLevel = costDescriptions.GetMaxLevel();
                    break;
            }

			var researchCost = PurchaseModel.GetCost(researchCurrency, researchPrice);
			// Time is stored in minutes and converted as seconds, so 5 minutes is priced as 300
			// seconds.
			var researchTimeCost = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(researchTimeInMinutes * 60);
			var completeCost = researchTimeCost + researchCost;
            // For example, 40 from price plus 61 from time with a 0.25 discount gives 101 * 0.75 =
            // 75.75, rounded up to 76.
            completeCost = Mathf.CeilToInt(completeCost * (1f - reduction));
            var newResearchLevel = Mathf.Min(currentResearchLevel + 1, maxResearchLevel);

            // At the cap, say level 5 of 5, min(6, 5) equals the current level, so no purchase is
            // requested.
            if (currentResearchLevel != newResearchLevel)
                PurchaseController.Purchase(new Purchase(CurrencyType.Ruby, completeCost, InstantResearchUpgradePuchaseConfirmedSignal, new object[] { researchType, targetID }));
        }
    }
}
