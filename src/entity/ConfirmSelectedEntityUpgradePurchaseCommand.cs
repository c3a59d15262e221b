/*
 * Starts the purchase of the selected entity's next level. It reads the upgrade config for the
 * entity's type and caps the target level at the highest level in the price table. It then hands
 * the PurchaseController a Purchase carrying the reduced price, the config currency, the
 * confirmation signal and the entity ID. When the entity is already at the top level, no purchase
 * is made.
 */
using jalnemex.core.collections;
using jalnemex.strategy.currency;
using jalnemex.strategy.purchases;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.services;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class ConfirmSelectedEntityUpgradePurchaseCommand : Command
    {
        [Inject]
        public EntityService                      EntityService                 { get; set; }
        
        [Inject]
        public CostService                        CostService                   { get; set; }

        [Inject]
        public PurchaseController                 PurchaseController            { get; set; }

        [Inject]
        public EntityUpgradePuchaseConfirmedSignal  EntityUpgradePuchaseConfirmedSignal     { get; set; }
        
        [Inject]
        public upgrade.EntityUpgradeService EntityUpgradeService { get; set; }

        public override void Execute()
        {
            EntityMutableModel entity         = EntityService.GetSelectedInstance();

            var config                        = EntityUpgradeService.GetUpgradeConfigEntry(entity.Type);
            var maxLevel                      = config.Price.GetMaxKey();
            // Caps the target at the highest price key; for example, level 5 with max 5 gives
            // min(6, 5) = 5.
            var level                         = Mathf.Min(entity.Level + 1, maxLevel);

            // The one-argument overload is used here, while the cancel command passes a
            // subscription flag.
            var upgradePrice                  = CostService.GetReducedBuildingCost(config.Price.TryGet(level));
            CurrencyType upgradeCurrencyType  = config.CurrencyType;

            int oldLevel                      = entity.Level;
            // A level equal to the current one means the entity is at the maximum, so no purchase
            // is requested.
            if(oldLevel != level)
            {
                PurchaseController.Purchase(new Purchase(upgradeCurrencyType
                    , upgradePrice
                    ,EntityUpgradePuchaseConfirmedSignal
                    , entity.ID));
            }
            
        }
    }
}
