/*
 * Picks the next multiplayer opponent. If an earlier response left opponents in the queue, the
 * first one becomes BattleEntry and the battle is reported as loaded. Otherwise a fresh battlebase
 * is requested from the server. Both paths then log a telemetry event and hide the battle
 * selection screen.
 */
using jalnemex.strategy.http;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.telemetry;
using strange.extensions.command.impl;

namespace jalnemex.strategy.multiplayer
{
    public class LoadMultiplayerBattleCommand : Command
    {
        public LoadMultiplayerBattleCommand()
        {
        }

        [Inject] public MultiplayerModel MultiplayerModel { get; set; }
        [Inject] public HttpGetBattlebaseSignal HttpGetBattlebaseSignal { get; set; }
        [Inject] public LoadedMultiplayerBattleSignal LoadedMultiplayerBattleSignal { get; set; }

        [Inject] public Telemetry Telemetry { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }


        public override void Execute()
        {
            // Opponents is null until a list has been received, so the null check has to come
            // before Count.
            if (MultiplayerModel.Opponents != null && MultiplayerModel.Opponents.Count > 0)
                // initial response already contained an opponent
            {
                MultiplayerModel.BattleEntry = MultiplayerModel.Opponents.Dequeue();
                LoadedMultiplayerBattleSignal.Dispatch();
            }
            else
                // battlebase had no entries - fetch a new list from server
            {
                HttpGetBattlebaseSignal.Dispatch();
            }

            // Runs on both branches, so each call counts as one look for an opponent.
            Telemetry.EventLookForOpponent();
            UIController.Hide(UserInterfaceStateType.BattleSelection);
        }
    }
}
