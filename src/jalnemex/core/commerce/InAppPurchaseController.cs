/*
 * Wraps the Android plugin behind plain C# calls and keeps a cache of fetched product details.
 * Initialize must come first: it creates the callback proxy, looks up the current Unity activity,
 * initializes it with the key and subscribes the proxy. Every other method calls through the
 * _plugin field that Initialize sets. Requests such as GetProductDetails return at once, while
 * their results come back later through Callbacks, which this class also listens to so it can fill
 * FetchedProducts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.core.commerce
{
	/// <summary>
	/// In app purchase controller which is the main purchase holder.
	/// this is the class to initialize, consume, fetch, restore and purchase 
	/// </summary>
	public class InAppPurchaseController
	{
		/// <summary>
		/// products fetched
		/// </summary>
		public Dictionary<string, IProductDetails> FetchedProducts;

		/// <summary>
		/// The callbacks.
		/// </summary>
		private ICommerceCallbacks _callbacks;
		/// <summary>
		/// The plugin.
		/// </summary>
		private AndroidJavaObject _plugin;

		/// <summary>
		/// The android java class.
		/// </summary>
		private static AndroidJavaClass _androidJavaClass;
		/// <summary>
		/// The android java object.
		/// </summary>
		private static AndroidJavaObject _androidJavaObject;

		/// <summary>
		/// Gets the callbacks.
		/// </summary>
		/// <value>The callbacks.</value>
		public ICommerceCallbacks Callbacks {get{return _callbacks;}}

		/// <summary>
		/// Initialize this instance.
		/// </summary>
		public void Initialize()
		{
			_callbacks = new AndroidCommerceCallbacks();

			_androidJavaClass = new AndroidJavaClass(InAppStrings.UNITY_PLAYER);
			_androidJavaObject = _androidJavaClass.GetStatic<AndroidJavaObject>(InAppStrings.CURRENT_ACTIVITY);
			
			// The plugin methods are called on the activity object itself, so _plugin and the
			// static _androidJavaObject refer to the same Java object. The statics are shared by
			// all instances and reset by each Initialize.
			_plugin = _androidJavaObject;
			
			// Initialize Plugin with Google Public Key from Play Connect
			_plugin.Call(InAppStrings.METHOD_INITIALIZE, InAppStrings.GOOGLE_KEY);
			// Hands the proxy to Java; from this point Java can call back into
			// AndroidCommerceCallbacks.
			_plugin.Call(InAppStrings.METHOD_SUBSCRIBE, _callbacks);

			FetchedProducts = new Dictionary<string, IProductDetails>();
			
			// Attached after FetchedProducts exists, so the handler never sees a null dictionary;
			// it runs alongside any listeners the caller attaches through Callbacks.
			_callbacks.OnProductDetailsFetched += OnProductDetailsFetched;
		}

		/// <summary>
		/// create IProductDetails on product fetch callback
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		/// <param name="details">Details.</param>
		private void OnProductDetailsFetched(string productId, IProductDetails details)
		{
			// Add-or-replace keyed by product id: fetching the same id twice keeps only the latest
			// details.
			if(!FetchedProducts.ContainsKey(productId))
			{
				FetchedProducts.Add(productId, details);
			}
			else
			{
				FetchedProducts[productId] = details;
			}
		}

		/// <summary>
		/// Determines if is initialized.
		/// </summary>
		/// <returns><c>true</c> if is initialized; otherwise, <c>false</c>.</returns>
		public bool IsInitialized()
		{
			return _plugin.Call<bool>(InAppStrings.METHOD_IS_INITIALIZED);
		}

		/// <summary>
		/// Purchase the specified productId.
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		public bool Purchase(string productId)
		{
			// Returns whatever boolean the plugin reports for starting the purchase; the purchase
			// itself is reported through OnProductPurchased.
			return _plugin.Call<bool>(InAppStrings.METHOD_PURCHASE,productId);
		}

		/// <summary>
		/// Purchases the consumable id, which will consume it automatically before calling onComplete
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		public void PurchaseConsumable(string productId)
		{
			_plugin.Call (InAppStrings.METHOD_PURCHASE_CONSUMABLE, productId);
		}
		
		/// <summary>
		/// Consume consumable product which is in initial inventory
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		public void Consume(string productId)
		{
			_plugin.Call (InAppStrings.METHOD_CONSUME, productId);
		}
		
		/// <summary>
		/// Gets the product details, delivered through ICommerceCallbacks.OnProductDetailsFetched
		/// </summary>
		/// <param name="productId">Product identifier.</param>
		public bool GetProductDetails(string productId)
		{
			// The boolean only reflects the request; the details land in FetchedProducts when
			// OnProductDetailsFetched fires.
			return _plugin.Call<bool>(InAppStrings.METHOD_GET_PRODUCT_DETAILS, productId);
		}

		/// <summary>
		/// Restores the purchases.
		/// </summary>
		/// <returns><c>true</c>, if purchases was restored, <c>false</c> otherwise.</returns>
		public bool RestorePurchases()
		{
			return _plugin.Call<bool>(InAppStrings.METHOD_RESTORE_PURCHASES);
		}

		/// <summary>
		/// Determines if is in app purchase available.
		/// </summary>
		/// <returns><c>true</c> if is in app purchase available; otherwise, <c>false</c>.</returns>
		public bool IsInAppPurchaseAvailable() 
		{
			return _plugin.Call<bool>(InAppStrings.METHOD_IS_IN_APP_PURCHASE_AVAILABLE);
		}
	}
}
