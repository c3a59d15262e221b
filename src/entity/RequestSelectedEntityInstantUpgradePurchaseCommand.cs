/*
 * Prices an instant upgrade in rubies and requests that purchase. The reduced next-level cost is
 * converted to rubies through PurchaseModel. The construction time is reduced by research and then
 * by VIP, and also converted to rubies. The two amounts are summed, cut by the config's instant
 * discount and rounded up. The purchase is requested only when the entity is below the top price
 * level and below the level allowed by the current Headquarters level.
 */
using jalnemex.core.collections;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.services;
using jalnemex.strategy.telemetry;
using jalnemex.strategy.vip;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class RequestSelectedEntityInstantUpgradePurchaseCommand : Command
    {
        [Inject]
        public EntityService                              EntityService                           { get; set; }
        
        [Inject]
        public TimeConversionSetModel                     TimeConversionSetModel                  { get; set; }
        
        [Inject]
        public PurchaseModel                              PurchaseModel                           { get; set; }

        [Inject]
        public EntityUpgradeService EntityUpgradeService { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public PurchaseController PurchaseController { get; set; }

        [Inject]
        public VipService VipService { get; set; }

        [Inject]
        public CostService CostService { get; set; }

        [Inject]
        public EntityInstantUpgradePuchaseConfirmedSignal EntityInstantUpgradePuchaseConfirmedSignal { get; set; }
        
        [Inject]
        public Telemetry Telemetry { get; set; }

        public override void Execute()
        {
            EntityMutableModel entity = EntityService.GetSelectedInstance();

            var config = EntityUpgradeService.GetUpgradeConfigEntry(entity.Type);
            var maxLevel = config.Price.GetMaxKey();

            var upgradePrice = CostService.GetReducedBuildingCost(config.Price.TryGet(entity.Level + 1));
            var constructionTime =
                VipService.GetReducedConstructionTime(ResearchService.GetReducedConstructionTime(config.GetUpgradeTimeInSeconds(entity.Level + 1)));
            
            var upgradePriceInRubies = PurchaseModel.GetCost(config.CurrencyType, upgradePrice);
            var constructionTimeInRubies = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(constructionTime);
            var price = constructionTimeInRubies + upgradePriceInRubies;
            
            // Rounds up after the discount; for example, 99 rubies with InstantDiscount 0.15 gives
            // 84.15, which becomes 85.
            price                  = Mathf.CeilToInt(price * (1-config.InstantDiscount));

            int oldLevel                      = entity.Level;
            // Capped at the highest price key, so an entity already at the top keeps its own level
            // and fails the check below.
            int level = Mathf.Min(entity.Level + 1, maxLevel);

            var maxUpgrade = EntityUpgradeService.GetMaxUpgradeDescription(entity.Type);
            int hqLevel = EntityService.GetEntityInstanceLevel(EntityType.Headquarters);
            
            // MaxUpgrade maps a Headquarters level to the highest level this entity type may
            // reach.
            int requiredHqLevel = maxUpgrade.MaxUpgrade.TryGet(hqLevel);
            // Entity level must be strictly below that limit; at the limit the instant upgrade is
            // refused.
            bool isMinLevel = entity.Level < requiredHqLevel;
            // Both checks must pass before anything is charged.
            if(oldLevel != level && isMinLevel)
            {
                // Always charged in rubies, whatever currency the normal upgrade uses.
                PurchaseController.Purchase(new Purchase(
                    CurrencyType.Ruby,
                    price,
                    EntityInstantUpgradePuchaseConfirmedSignal,
                    entity.ID));
            }
            
            
        }
    }
}
