/*
 * Billing signal types and a command for failed purchases. BillingError carries an int code.
 * BillingProductPurchased carries a string and transaction details, and BillingProductFetched
 * carries a string and product details.
 */
using jalnemex.core.commerce;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.currency
{
	/// <summary>
	/// Only logs the injected error id.
	/// </summary>
	public class CurrencyStorePurchaseFailedCommand : Command
	{
		[Inject] public int ErrorId{ get; set; }

		public override void Execute()
		{
			Debug.Log ("CurrencyStorePurchaseFailedCommand:: Execute() :: " + this.ErrorId);
		}
	}

	public class BillingError : strange.extensions.signal.impl.Signal<int> {}

    public class BillingProductPurchased : strange.extensions.signal.impl.Signal<string, ITransactionDetails> {}

    public class BillingProductFetched : strange.extensions.signal.impl.Signal<string, IProductDetails> {}
}
