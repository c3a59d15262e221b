/*
 * Passes MultiplayerModel.BattleEntry to LoadBattleSignal; the multiplayer commands set that entry
 * when they dequeue an opponent.
 */
using jalnemex.strategy.scene.battlesite;
using strange.extensions.command.impl;

namespace jalnemex.strategy.multiplayer
{
    public class LoadedMultiplayerBattleCommand : Command
    {
        public LoadedMultiplayerBattleCommand()
        {
        }

        [Inject] public MultiplayerModel MultiplayerModel { get; set; }

        [Inject] public LoadBattleSignal LoadBattleSignal { get; set; }

        public override void Execute()
        {
            // Sends null if no opponent has been dequeued yet.
            LoadBattleSignal.Dispatch(MultiplayerModel.BattleEntry);
        }
    }
}
