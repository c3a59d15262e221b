/*
 * Relays a speed-up token purchase for one SpeedUpTokenType. Confirmed sends the type on the token
 * confirmed signal, and BeginSpecialCurrencyPurchase sends the same type to start the
 * special-currency path, which confirms through that same signal.
 */
using jalnemex.strategy.speedUpToken;
using strange.extensions.command.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginSpeedUpTokenPurchaseCommand : BeginPurchaseCommand
    {
        [Inject]
        public SpeedUpTokenType SpeedUpTokenType { get; set; }

        [Inject]
        public SpeedUpTokenPuchaseConfirmedSignal SpeedUpTokenPuchaseConfirmedSignal { get; set; }

        [Inject]
        public BeginSpeedUpTokenSpecialCurrencyPurchaseSignal BeginSpeedUpTokenSpecialCurrencyPurchaseSignal { get; set; }

        public override void Confirmed()
        {
            SpeedUpTokenPuchaseConfirmedSignal.Dispatch(SpeedUpTokenType);
        }

        public override void BeginSpecialCurrencyPurchase()
        {
            BeginSpeedUpTokenSpecialCurrencyPurchaseSignal.Dispatch(SpeedUpTokenType);
        }
    }
}
