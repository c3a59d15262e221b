/*
 * Drives InAppPurchaseController from five UI buttons and logs the purchase and product-details
 * callbacks it receives. Awake creates and initializes the controller before subscribing to it.
 * Unity runs Awake before OnEnable, so the controller already exists when the buttons are wired to
 * it.
 */
using jalnemex.core.commerce;
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
  [SerializeField]
  private Button button;
  [SerializeField]
  private Button getButton;
  [SerializeField]
  private Button getButton2;
  [SerializeField]
  private Button getButton3;
  [SerializeField]
  private Button getButton4;
  private InAppPurchaseController _inAppPurchaseController;

  private void Awake()
  {
    _inAppPurchaseController = new InAppPurchaseController();
    // Must run before the subscriptions below, because Callbacks returns the object that
    // Initialize creates and is null until then.
    _inAppPurchaseController.Initialize();
    
    _inAppPurchaseController.Callbacks.OnProductPurchased += HandleProductPurchased;
    _inAppPurchaseController.Callbacks.OnProductDetailsFetched += HandleProductDetailsFetched;
  }

  private void HandleProductDetailsFetched(string productId, IProductDetails details)
  {
    Debug.LogError("HandleProductDetailsFetched :: " + productId);
  }

  private void HandleProductPurchased(string productId, ITransactionDetails transaction)
  {
    Debug.LogError("HandleProductPurchased :: " + productId);
    Debug.LogError("HandleProductPurchased :: " + transaction.IsTrasactionValid);
    // The validity flag comes from the transaction object; for an Android purchase it is decided
    // by the order id prefix check in TransactionDetails_Android.
    if(transaction.IsTrasactionValid)
    {
      Debug.LogError("IsTrasactionValid :: true");
    }
    else
    {
      Debug.LogError("IsTrasactionValid :: false");
    }
  }

  private void OnEnable()
  {
    button.onClick.AddListener(OnButtonClick);
    getButton.onClick.AddListener(OnGetButtonClick);
        getButton2.onClick.AddListener(OnGet2ButtonClick);

                getButton3.onClick.AddListener(OnGet3ButtonClick);

                getButton4.onClick.AddListener(OnGet4ButtonClick);
        Debug.LogError("OnEnable");
  }

    private void OnGet4ButtonClick()
    {
        // Consumes a product already owned, separately from any purchase; compare OnButtonClick,
        // which buys the same id as a consumable in one call.
        _inAppPurchaseController.Consume("co.dalvonor.fearless.pack01");
    }

    private void OnGet3ButtonClick()
    {
                _inAppPurchaseController.PurchaseConsumable("co.dalvonor.fearless.pack02");
    }

    private void OnGet2ButtonClick()
    {
                _inAppPurchaseController.Purchase("co.dalvonor.fearless.pack01");
    }

    private void OnGetButtonClick()
  {
    Debug.LogError("OnGetButtonClick");
    // The details arrive later through OnProductDetailsFetched, not as this call's return value,
    // which is ignored here.
    _inAppPurchaseController.GetProductDetails("co.dalvonor.fearless.pack01");
  }

  private void OnButtonClick()
  {
    Debug.LogError("OnButtonClick");
    _inAppPurchaseController.PurchaseConsumable("co.dalvonor.fearless.pack01");
  }
}
