using jalnemex.strategy.currency;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;

namespace jalnemex.strategy.specialOffers
{
    /// <summary>
    /// Starts the store purchase of the offer's product, as the currency shop's cards do; the
    /// offer is credited when the store reports it paid (NativePurchaseController).
    /// </summary>
    public class SpecialOfferBuyCommand : Command
    {
        [Inject]
        public string OfferID { get; set; }

        [Inject]
        public SpecialOffersModel SpecialOffersModel { get; set; }

        [Inject]
        public NativePurchaseController NativePurchaseController { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        public override void Execute()
        {
            UIController.Show(UserInterfaceStateType.SimpleLoading);
            NativePurchaseController.PurchaseConsumable(SpecialOffersModel.GetSpecialOffer(OfferID).StoreIdentifier);
        }
    }
}
