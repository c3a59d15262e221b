/*
 * Applies a speed-up token to the selected active exploration task. It stops early for any other
 * target, when no such task is found, or when a paid token's count is zero. Otherwise it speeds
 * the task up by the token's description Time, consumes paid tokens, reports the use for every
 * type and refreshes the inventory view.
 */
using jalnemex.strategy.missions;
using jalnemex.strategy.telemetry;
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace jalnemex.strategy.speedUpToken
{
    [UsedImplicitly]
    public class SpeedUpTokenActivationRequestedOnExplorationCommand : Command
    {
        [Inject] public SpeedUpTokenType SpeedUpTokenType { get; set; }
        [Inject] public SpeedUpTargetType SpeedUpTargetType { get; set; }
        [Inject] public Quests Quests { get; set; }
        [Inject] public SpeedUpTokenInvetoryController SpeedUpTokenInvetoryController { get; set; }
        [Inject] public SpeedUpTokenService SpeedUpTokenService { get; set; }
        [Inject] public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }
        [Inject] public SaveSpeedUpTokenInventorySignal SaveSpeedUpTokenInventorySignal { get; set; }
        [Inject] public SpeedUpTokenChangedSignal SpeedUpTokenChangedSignal { get; set; }
        [Inject] public telemetry.Telemetry Telemetry { get; set; }

        public override void Execute()
        {
            if (SpeedUpTargetType != SpeedUpTargetType.ExplorationTask)
            {
                return;
            }

            ExplorationTask selectedExpTask = Quests.GetActiveExplorationTask(Quests.SelectedExplorationId);
            if (selectedExpTask == null)
            {
                return;
            }

            // token4Count holds the stock of whichever type was injected; FreeToken passes even at
            // zero.
            int token4Count = SpeedUpTokenService.GetInventoryAmount(SpeedUpTokenType);
            if (token4Count == 0 && SpeedUpTokenType != SpeedUpTokenType.FreeToken)
            {
                return;
            }

            // Unlike the entity and research commands, FreeToken here takes its seconds from its
            // description rather than from the VIP service.
            var seconds = SpeedUpTokenService.GetDescription(SpeedUpTokenType).Time;
            selectedExpTask.Speedup(seconds);

            if (SpeedUpTokenType != SpeedUpTokenType.FreeToken)
            {
                SpeedUpTokenSetModel.Inventory[SpeedUpTokenType]--;

                SaveSpeedUpTokenInventorySignal.Dispatch();
                SpeedUpTokenChangedSignal.Dispatch(SpeedUpTokenType);
            }

            // Telemetry is sent for FreeToken as well as for paid tokens.
            Telemetry.UseSpeedupToken(SpeedUpTokenType, SpeedUpTargetType);

            SpeedUpTokenInvetoryController.UpdateViewData();
        }
    }
}
