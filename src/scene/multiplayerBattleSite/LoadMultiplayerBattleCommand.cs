/*
 * Starts a multiplayer battle load by dispatching LoadBattleSignal with a newly constructed
 * BattleEntry.
 */
using jalnemex.strategy.scene.battlesite;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.multiplayerBattleSite
{
    public class LoadMultiplayerBattleCommand : Command
    {
        [Inject]
        public LoadBattleSignal LoadBattleSignal { get; set; }


        public override void Execute()
        {
            BattleEntry battleEntry = new BattleEntry();
            LoadBattleSignal.Dispatch(battleEntry);
        }

    }

}
