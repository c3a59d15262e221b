/*
 * Starts a purchase of the currently selected shield type. If that type has no purchase record, or
 * its cooldown has ended, it builds a Purchase from the description's currency and price. The
 * purchase goes to the purchase controller together with the confirmation signal and the type, and
 * a telemetry event is logged.
 */
using System;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.telemetry;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.shield
{
	public class ConfirmSelectedShieldTypePurchaseCommand : Command
	{
		[Inject] public ShieldSetModel ShieldSetModel { get; set; }

		[Inject] public Telemetry Telemetry { get; set; }

		[Inject] public PurchaseController PurchaseController { get; set; }

		[Inject] public ShieldPuchaseConfirmedSignal ShieldPuchaseConfirmedSignal { get; set; }

		public override void Execute ()
		{

			var selectedShield = ShieldSetModel.SelectedShieldType; 

			var shieldDescription = ShieldSetModel.GetShieldDescriptionByType (selectedShield);

			var shield = ShieldSetModel.GetShieldPurchaseModelByType (selectedShield);

		    // A repurchase time earlier than the local DateTime.Now allows the purchase. A later
		    // one blocks it silently, with no purchase and no telemetry.
		    if (shield == null || shield.GetRepurchaseTime(shieldDescription.CooldownInHours) < DateTime.Now)
		    {
                var purchase = new Purchase(shieldDescription.CurrencyType, shieldDescription.Price, ShieldPuchaseConfirmedSignal, selectedShield);

                this.PurchaseController.Purchase(purchase);

                this.Telemetry.EventBuyShield(selectedShield);
            }
		}
	}
}
