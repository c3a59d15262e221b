/*
 * Turns a speed-up token purchase request into a Purchase priced in Ruby at the type's listed
 * price and passes it to PurchaseController, together with SpeedUpTokenPuchaseConfirmedSignal and
 * the token type; no token is added here.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.purchases.controller;
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace jalnemex.strategy.speedUpToken
{
    [UsedImplicitly]
    public class RequestSpeedUpTokenPurchaseCommand : Command
    {
        [Inject] public SpeedUpTokenService SpeedUpTokenService { get; set; }
        [Inject] public SpeedUpTokenType SpeedUpTokenType { get; set; }
        [Inject] public SpeedUpTokenPuchaseConfirmedSignal SpeedUpTokenPuchaseConfirmedSignal { get; set; }
        [Inject] public PurchaseController PurchaseController { get; set; }

        public override void Execute()
        {
            var price = SpeedUpTokenService.GetDescription(SpeedUpTokenType).Price;
            var purchase = new Purchase(CurrencyType.Ruby, price, SpeedUpTokenPuchaseConfirmedSignal, SpeedUpTokenType);
            PurchaseController.Purchase(purchase);
        }
    }
}
