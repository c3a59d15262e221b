namespace jalnemex.core.commerce
{
	/// <summary>
	/// The names InAppPurchaseController passes over the Android bridge: Unity's player class and
	/// its current activity, the in-app purchase plugin's methods, and the store licence key.
	/// </summary>
	public static class InAppStrings
	{
		public const string UNITY_PLAYER = "com.unity3d.player.UnityPlayer";
		public const string CURRENT_ACTIVITY = "currentActivity";

		/// <summary>
		/// The store's public licence key, with which the plugin verifies each purchase. It is not
		/// part of the sources and none is made up here: the build that ships sets it.
		/// </summary>
		public const string GOOGLE_KEY = "";

		public const string METHOD_INITIALIZE = "initialize";
		public const string METHOD_SUBSCRIBE = "subscribe";
		public const string METHOD_IS_INITIALIZED = "isInitialized";
		public const string METHOD_PURCHASE = "purchase";
		public const string METHOD_PURCHASE_CONSUMABLE = "purchaseConsumable";
		public const string METHOD_CONSUME = "consume";
		public const string METHOD_GET_PRODUCT_DETAILS = "getProductDetails";
		public const string METHOD_RESTORE_PURCHASES = "restorePurchases";
		public const string METHOD_IS_IN_APP_PURCHASE_AVAILABLE = "isInAppPurchaseAvailable";
	}
}
