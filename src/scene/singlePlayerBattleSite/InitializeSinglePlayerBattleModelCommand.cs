using jalnemex.strategy.scene.battlesite;

namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
    /// <summary>
    /// Resets the battle model as for any battle, marked as a single-player one.
    /// </summary>
    public class InitializeSinglePlayerBattleModelCommand : InitializeBattleModelCommand
    {
        public override void Execute()
        {
            base.Execute();
            BattleModel.IsMultiplayerBattle = false;
        }
    }
}
