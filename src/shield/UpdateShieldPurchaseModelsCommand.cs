/*
 * Drops purchase records whose cooldown has ended. For each record it builds the repurchase time
 * from the type's cooldown and compares it with the local clock. Each expired record is removed
 * and followed by one removal signal. A save is dispatched at the end, even when nothing was
 * removed.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace jalnemex.strategy.shield
{
    public class UpdateShieldPurchaseModelsCommand : Command
    {
        [Inject] public ShieldSetModel ShieldSetModel { get; set; }
        [Inject] public SaveShieldSetModelSignal SaveShieldSetModelSignal { get; set; }
        [Inject] public ShieldPurchaseModelRemovedSignal ShieldPurchaseModelRemovedSignal { get; set; }

        public override void Execute()
        {
            // The loop runs over a copied list because RemoveShieldPurchase changes the collection
            // during the loop, and changing a collection while enumerating it throws.
            var shieldPurchases = new List<ShieldPurchaseMutableModel>(ShieldSetModel.ShieldPurchaseInstance.Values);

            foreach (var purchase in shieldPurchases)
            {
                var description = this.ShieldSetModel.GetShieldDescriptionByType(purchase.ShieldType);

                if (purchase.GetRepurchaseTime(description.CooldownInHours) < DateTime.Now)
                {
                    this.ShieldSetModel.RemoveShieldPurchase(purchase.ShieldType);

                    this.ShieldPurchaseModelRemovedSignal.Dispatch();
                }
            }

            this.SaveShieldSetModelSignal.Dispatch();
        }
    }
}
