/*
 * Settable handlers for billing events: setup, history restore, unavailability, purchases with
 * transaction details, product details, and errors that carry an int code.
 */
using UnityEngine;
using System;

namespace jalnemex.core.commerce
{
    public interface ICommerceCallbacks
    {
        Action OnBillingInitialized { get; set; }

        Action OnPurchaseHistoryRestored { get; set; }

        Action OnBillingNotAvailable { get; set; }

        Action<string, ITransactionDetails> OnProductPurchased { get; set; }

        Action<string, IProductDetails> OnProductDetailsFetched { get; set; }

        Action<int> OnBillingError { get; set; }
    }
}
