/*
 * Connects RubyInventoryView to the currency store descriptions and the purchase controllers.
 * OnRegister subscribes to the market-refresh signal and to the view's click event, then builds
 * the view data once. UpdateViewData makes one entry per store description and takes each price
 * from the fetched product details. While those details are missing it shows "Loading" and
 * requests them, so a later rebuild from the refresh signal can fill the price in. A click shows
 * the loading screen and starts a consumable purchase, unless in-app purchasing is not initialized
 * or the ID is unknown.
 */
using jalnemex.core.commerce;
using jalnemex.core.pools;
using jalnemex.strategy.currency;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.playerStash
{
	public class RubyInventoryMediator : Mediator
	{
		[Inject] public RubyInventoryView View { get; set; }
		[Inject] public UIControllerNew UIController { get; set; }
		[Inject] public CurrencySetModel CurrencySetModel { get; set; }
		[Inject] public CurrencyStoreSetModel CurrencyStoreSetModel { get; set; }
		[Inject] public NativePurchaseController NativePurchaseController { get; set; }
		[Inject] public InAppPurchaseController InAppPurchaseController { get; set; }
		[Inject] public CurrencyStoreOnMarketItemsRefreshedSignal CurrencyStoreOnMarketItemsRefreshedSignal { get; set; }

		public override void OnRegister()
		{
			CurrencyStoreOnMarketItemsRefreshedSignal.AddListener(HandleCurrencyStoreOnMarketItemsRefreshed);
			View.StoreButtonClicked += HandleStoreButtonClicked;
			UpdateViewData();
		}

		public override void OnRemove()
		{
			CurrencyStoreOnMarketItemsRefreshedSignal.RemoveListener(HandleCurrencyStoreOnMarketItemsRefreshed);
		}

		private void UpdateViewData()
		{
			// View.SetStoreCurrencyData only reads this list during the call, so the list is
			// returned to the pool right after it.
			var items = ListPool<ShopCurrencyStoreViewData>.Allocate();

			foreach (var pair in CurrencyStoreSetModel.StoreDescriptions)
			{
				var currencyStoreDescription = pair.Value;
				var viewData = new ShopCurrencyStoreViewData();
				viewData.ID = currencyStoreDescription.ID;
				viewData.Name = currencyStoreDescription.Name;
				viewData.CurrencyIcon = CurrencySetModel.GetIcon(currencyStoreDescription.CurrencyType);
				viewData.Value = currencyStoreDescription.Value;

				IProductDetails details;
				// TryGetValue leaves details null when the product has not been fetched yet. That
				// triggers a details request, and the entry shows "Loading" until a rebuild finds
				// the details.
				InAppPurchaseController.FetchedProducts.TryGetValue(currencyStoreDescription.StoreIdentifier, out details);
				if (details == null)
				{
					InAppPurchaseController.GetProductDetails(currencyStoreDescription.StoreIdentifier);
				}
				viewData.Cost = details != null ? details.PriceText : "Loading";
				items.Add(viewData);
			}
			
			View.SetStoreCurrencyData(items);
			ListPool<ShopCurrencyStoreViewData>.Free(ref items);
		}

		private void HandleStoreButtonClicked(string id)
		{
			// Clicks made before the purchase controller is initialized are ignored, and no
			// loading screen is shown for them.
			if (InAppPurchaseController.IsInitialized() == false)
			{
				return;
			}

			var currencyStoreDescription = CurrencyStoreSetModel.GetDescription(id);
			if (currencyStoreDescription == null)
			{
				return;
			}

			// The loading screen is shown before the purchase call, so it is already up while the
			// purchase runs.
			UIController.Show(UserInterfaceStateType.SimpleLoading);
			NativePurchaseController.PurchaseConsumable(currencyStoreDescription.StoreIdentifier);
		}

		private void HandleCurrencyStoreOnMarketItemsRefreshed()
		{
			UpdateViewData();
		}
	}
}
