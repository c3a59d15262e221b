/*
 * Adds exactly one token of the injected type to the inventory, creating its entry at zero when it
 * is missing. It then saves the inventory, signals the addition and the change, and reports the
 * purchase to telemetry at the type's listed price.
 */
using jalnemex.strategy.telemetry;
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace jalnemex.strategy.speedUpToken
{
    [UsedImplicitly]
    public class AddSpeedUpTokenCommand : Command
    {
        [Inject] public SpeedUpTokenService SpeedUpTokenService { get; set; }
        [Inject] public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }
        [Inject] public SpeedUpTokenType SpeedUpTokenType { get; set; }
        [Inject] public SpeedUpTokenChangedSignal SpeedUpTokenChangedSignal { get; set; }
        [Inject] public SpeedUpTokenAddedSignal SpeedUpTokenAddedSignal { get; set; }
        [Inject] public SaveSpeedUpTokenInventorySignal SaveSpeedUpTokenInventorySignal { get; set; }
        [Inject] public telemetry.Telemetry Telemetry { get; set; }

        public override void Execute()
        {
            if (!SpeedUpTokenSetModel.Inventory.ContainsKey(SpeedUpTokenType))
                SpeedUpTokenSetModel.Inventory.Add(SpeedUpTokenType, 0);

            // The count always rises by one, whatever amount was involved in the purchase.
            SpeedUpTokenSetModel.Inventory[SpeedUpTokenType]++;

            SaveSpeedUpTokenInventorySignal.Dispatch();

            SpeedUpTokenAddedSignal.Dispatch(SpeedUpTokenType);
            SpeedUpTokenChangedSignal.Dispatch(SpeedUpTokenType);

            var price = SpeedUpTokenService.GetDescription(SpeedUpTokenType).Price;

            Telemetry.BuySpeedupToken(SpeedUpTokenType, price);
        }
    }
}
