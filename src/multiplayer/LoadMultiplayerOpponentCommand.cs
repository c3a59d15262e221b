/*
 * Receives the opponents array injected from the signal payload and replaces MultiplayerModel's
 * queue with it. It then dequeues the first opponent as the current battle entry and announces it.
 * An empty array makes Dequeue throw InvalidOperationException.
 */
using jalnemex.strategy.scene.battlesite;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace jalnemex.strategy.multiplayer
{
    public class LoadMultiplayerOpponentCommand : Command
    {
        public LoadMultiplayerOpponentCommand()
        {
        }

        [Inject] public MultiplayerModel MultiplayerModel { get; set; }

        [Inject] public LoadedMultiplayerBattleSignal LoadedMultiplayerBattleSignal { get; set; }

        [Inject] public BattleEntry[] Opponents { get; set; }

        public override void Execute()
        {
            // Any opponents still left in the old queue are dropped.
            MultiplayerModel.Opponents = new Queue<BattleEntry>(Opponents);
            MultiplayerModel.BattleEntry = MultiplayerModel.Opponents.Dequeue();
            LoadedMultiplayerBattleSignal.Dispatch();
        }
    }
}
