using jalnemex.strategy.scene.battlesite;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
    /// <summary>
    /// Loads the selected single-player level into the battle site, with the loot it has left.
    /// </summary>
    public class LoadSinglePlayerBattleCommand : Command
    {
        [Inject]
        public SinglePlayerBattleService SinglePlayerBattleService { get; set; }

        [Inject]
        public LoadBattleSignal LoadBattleSignal { get; set; }

        public override void Execute()
        {
            LoadBattleSignal.Dispatch(SinglePlayerBattleService.GetSelectedEntry());
        }
    }
}
