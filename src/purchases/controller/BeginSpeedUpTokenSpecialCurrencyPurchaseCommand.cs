/*
 * Special-currency side of speed-up token purchases. After confirmation it sends the injected
 * SpeedUpTokenType on the same confirmed signal the regular command uses.
 */
using jalnemex.strategy.speedUpToken;

namespace jalnemex.strategy.purchases.controller
{
    public class BeginSpeedUpTokenSpecialCurrencyPurchaseCommand : BeginSpecialCurrencyPurchaseCommand
    {
        [Inject]
        public SpeedUpTokenType SpeedUpTokenType { get; set; }

        [Inject]
        public SpeedUpTokenPuchaseConfirmedSignal SpeedUpTokenPuchaseConfirmedSignal { get; set; }

        public override void Confirmed()
        {
            SpeedUpTokenPuchaseConfirmedSignal.Dispatch(SpeedUpTokenType);
        }
    }
}
