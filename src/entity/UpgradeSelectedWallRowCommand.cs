/*
 * Starts a single purchase for upgrading a selected wall row, and only while several entities are
 * selected. Currency and price come from the wall upgrade config for the selected levels. The
 * purchase carries only the IDs whose current level can still be upgraded, together with the
 * signal to use once the purchase is confirmed.
 */
using System.Collections.Generic;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.purchases;
using jalnemex.strategy.purchases.controller;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class UpgradeSelectedWallRowCommand : Command
    {
        [Inject] public EntityService           EntityService           { get; set; }
        [Inject] public EntityUpgradeService    EntityUpgradeService    { get; set; }
        [Inject] public PurchaseController      PurchaseController      { get; set; }
        [Inject] public EntityUpgradesPuchaseConfirmedSignal      EntityUpgradesPuchaseConfirmedSignal      { get; set; }
        
    	public override void Execute()
        {
            if (EntityService.IsMultiSelected())
            {
                Debug.Log("Upgrade-Row");
                List<int> entityIDs = EntityService.GetSelectedEntityIDs();
                List<int> upgradableEntityIDs = new List<int>();
                CurrencyType currencyType = EntityUpgradeService.GetCurrencyType(EntityType.Wall);
                // The price is based on every selected level, including walls that are filtered
                // out below.
                int upgradePrice = EntityUpgradeService.GetUpgradePrice(EntityType.Wall, EntityService.GetSelectedLevels());
	            int maxLevel = 0;

                for (int i = 0; i < entityIDs.Count; i++)
                {
                    // On each pass this holds the current wall's own level, not a maximum over the
                    // row.
                    maxLevel = EntityService.GetLevel(entityIDs[i]);
                    if (EntityUpgradeService.IsUpgradeable(EntityType.Wall, maxLevel))
                        upgradableEntityIDs.Add(entityIDs[i]);
                }

                // The purchase is made even when no wall qualifies, in which case the ID list is
                // empty.
                PurchaseController.Purchase(new Purchase(
                        currencyType,
						upgradePrice,
						EntityUpgradesPuchaseConfirmedSignal,
						upgradableEntityIDs));
            }
        }
    }
}
