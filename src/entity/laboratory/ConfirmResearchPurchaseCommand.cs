/*
 * Requests the purchase for the next level of a research. Army troop research is priced from the
 * unit's upgrade config, and other research types from their cost descriptions. In both paths the
 * purchase is made only while the current level is below the cap unlocked by the army laboratory's
 * level. The purchase carries ResearchPurchaseConfirmedSignal with the research type and target
 * ID.
 */
using jalnemex.core.repositories;
using jalnemex.core.collections;
using jalnemex.strategy.army;
using jalnemex.strategy.currency;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.services;
using jalnemex.strategy.entity.upgrade;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class ConfirmResearchPurchaseCommand : Command
    {
        [Inject]
        public EntityService EntityService { get; set; }
        [Inject]
        public ResearchService ResearchService { get; set; }
        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }
        [Inject]
        public ResearchType ResearchType { get; set; }
        [Inject]
        public int TargetID { get; set; }
        [Inject]
        public PurchaseController PurchaseController { get; set; }
        [Inject]
        public ResearchPurchaseConfirmedSignal ResearchPurchaseConfirmedSignal { get; set; }
		[Inject]
		public EntityUpgradeService EntityUpgradeService { get; set; }

        public override void Execute()
        {
            // Only ArmyTroop has its own path, and every other research type shares SetupResearch.
            switch (ResearchType)
            {
                case ResearchType.ArmyTroop:
                    SetupArmyTroopResearch(); 
                    break;
                default:
                    SetupResearch();
                    break;
            }
        }

        public void SetupArmyTroopResearch()
        {
            var unitType = UnitTypeDatas.GetByID(TargetID);
            var maxResearch = ResearchService.GetArmyMaxLevelDescription(unitType.EntityType);
            // The cap comes from the troop's max-level table, indexed by the army laboratory
            // level. For example, a laboratory level that maps to cap 4 lets a level-2 troop buy
            // level 3 but blocks a level-4 troop.
            var maxResearchLevel = maxResearch.Levels.TryGet(EntityService.GetEntityInstanceLevel(EntityType.ArmyLaboratory));
            var currentLevel = unitType.Level;

            if (currentLevel < maxResearchLevel)
            {
                var upgradeConfig = EntityUpgradeService.GetUpgradeConfigEntry(unitType.EntityType);
                // The price is looked up by the level being reached, as the screen shows it.
                var price = upgradeConfig.Price.TryGet(currentLevel + 1);
                var priceType = upgradeConfig.CurrencyType;
                var purchase = new Purchase(priceType, price, ResearchPurchaseConfirmedSignal, new object[] { ResearchType, TargetID });
                PurchaseController.Purchase(purchase);
            }
        }

        public void SetupResearch()
        {
            var costDescriptions = ResearchService.GetResearch(ResearchType);
            var entityLevel = EntityService.GetEntityInstanceLevel(EntityType.ArmyLaboratory);
            var maxResearchLevel = ResearchService.GetResearchMaxUnlockedLevel(ResearchType, entityLevel);
            // The current level comes from the research's cost description here. Its price table
            // is indexed by that current level rather than the next one.
            var currentLevel = costDescriptions.Level;

            if (currentLevel < maxResearchLevel)
            {
                var price = ResearchService.GetCostDescriptions(ResearchType).Price.TryGet(currentLevel);
                var currencyType = ResearchService.GetCostDescriptions(ResearchType).CurrencyType;
                var purchase = new Purchase(currencyType, price, ResearchPurchaseConfirmedSignal, new object[] { ResearchType, TargetID });
                PurchaseController.Purchase(purchase);
            }
        }
    }
}
