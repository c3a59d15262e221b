/*
 * Receives billing events from the Java side of the Android purchase plugin and re-raises them as
 * C# Action properties. Java invokes the lowercase methods by name through AndroidJavaProxy, so
 * their names and parameter types must match the Java interface. Each method turns string payloads
 * into C# objects where needed, invokes the matching Action if one is set, then logs.
 * InAppPurchaseController creates one instance and hands it to the plugin, and listeners attach to
 * the Action properties afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.core.commerce
{
	/// <summary>
	/// Android commerce callbacks.
	/// </summary>
	public class AndroidCommerceCallbacks : AndroidJavaProxy, ICommerceCallbacks
	{
		/// <summary>
		/// Binds this proxy to the Java interface named here; calls that Java makes on that
		/// interface land on the methods of this class.
		/// </summary>
		public AndroidCommerceCallbacks() : base("com.talvivel.unity_in_app_purchase.InAppCallbacks") { }

		/// <summary>
		/// OnBillingInitialized is triggered when the InAppPlugin is initialized
		/// </summary>
		/// <value>The on billing initialized.</value>
		public Action OnBillingInitialized { get; set; }

		/// <summary>
		/// OnPurchaseHistoryRestored is triggered after the request for restorePurchases is complete.
		/// </summary>
		/// <value>The on purchase history restored.</value>
		public Action OnPurchaseHistoryRestored { get; set; }

		/// <summary>
		/// OnBillingNotAvailable is a callback triggered when InAppPurchase is not available
		/// </summary>
		/// <value>The on billing not available.</value>
		public Action OnBillingNotAvailable { get; set; }

		/// <summary>
		/// OnProductPurchased is a callback triggered when a product is successfully purchased,
		/// with the productId and the ITransactionDetails
		/// </summary>
		/// <value>The on product purchased.</value>
		public Action<string, ITransactionDetails> OnProductPurchased {get;set;}

		/// <summary>
		/// OnProductDetailsFetched is a callback triggered when a successful response is delivered for the GetProductDetails() request 
		/// with the productId and the IProductDetails
		/// </summary>
		/// <value>The on product details fetched.</value>
		public Action<string, IProductDetails> OnProductDetailsFetched {get;set;}

		/// <summary>
		/// OnBillingError is a callback triggered when any billing error occured 
		/// with the error code.
		/// </summary>
		/// <value>The on billing error.</value>
		public Action<int> OnBillingError {get;set;}

		/// <summary>
		/// OnBillingInitialized callback from plugin
		/// </summary>
		public void onBillingInitialized()
		{
			if(OnBillingInitialized != null)
			OnBillingInitialized();

			Debug.Log("InAppPurchaseCallbacks :: onBillingInitialized");
		}

		/// <summary>
		/// onproduct purchased callback from plugin
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		/// <param name="trasactionDescription">Trasaction description.</param>
		public void onProductPurchased(string productId, string trasactionDescription)
		{
			// JsonUtility fills TransactionDetails_Android by matching JSON keys to its public
			// field names, so the payload keys must keep those spellings.
			TransactionDetails_Android transaction_Android = JsonUtility.FromJson<TransactionDetails_Android>(trasactionDescription);

			// Actions are invoked only when set; with no listener the event is just logged.
			if(OnProductPurchased != null)
			OnProductPurchased(productId, transaction_Android);

			Debug.Log("onProductPurchased :: productId :: " + productId + " :: trasactionDescription :: " + trasactionDescription);
		}

		/// <summary>
		/// callback form plugin on product history restore.
		/// </summary>
		/// <param name="products">Products.</param>
		public void onPurchaseHistoryRestored(AndroidJavaObject products)
		{
			if(OnPurchaseHistoryRestored != null)
			OnPurchaseHistoryRestored();
			
			List<string> subscribedProductIds = new List<string>();
			// products is a Java list wrapped in an AndroidJavaObject, so it is read one element
			// at a time through its size and get methods.
			var count = products.Call<int>("size");
			for (var i = 0;i < count; i++)
			{
				string currentObject = products.Call<string>("get", i);
				subscribedProductIds.Add(currentObject);
				Debug.LogError("currentObject = " + currentObject);
			}
			
			Debug.Log("InAppPurchaseCallbacks :: onPurchaseHistoryRestored :: " + count);
		}

		/// <summary>
		/// callbak from plugin if billing error occurs
		/// </summary>
		/// <param name="errorCode">Error code.</param>
		public void onBillingError(int errorCode)
		{
			// The raw integer code is passed through unchanged, with no mapping here.
			if(OnBillingError != null)
			OnBillingError(errorCode);

			Debug.Log("InAppPurchaseCallbacks :: onBillingError :: error code = " + errorCode);
		}

		/// <summary>
		/// product fetched callback from plugin
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		/// <param name="productDetails">Product details.</param>
		public void onProductDetailsFetched(string productId, string productDetails)
		{
			// Parsed into ProductDetails, whose lowercase fields match the JSON keys; this same
			// object is what InAppPurchaseController caches.
			ProductDetails product_Android = JsonUtility.FromJson<ProductDetails>(productDetails);
			
			if(OnProductDetailsFetched != null)
			OnProductDetailsFetched(productId, product_Android);

			Debug.Log("InAppPurchaseCallbacks :: onProductDetailsFetched :: product id " + productId + " details :: " + product_Android.ToString());
		}

		/// <summary>
		/// callback from plugin when billing is not available
		/// </summary>
		public void onBillingNotAvailable()
		{
			if(OnBillingNotAvailable != null)
			OnBillingNotAvailable();

			Debug.Log("InAppPurchaseCallbacks :: onBillingNotAvailable");
		}

		/// <summary>
		/// callback when product is successfully consumed
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		public void onProductConsumed(string productId)
		{
			// There is no Action for consumption, so a successful consume is only logged and
			// Callbacks listeners receive nothing.
			Debug.Log("InAppPurchaseCallbacks :: onProductConsumed");
		}
	}
}
