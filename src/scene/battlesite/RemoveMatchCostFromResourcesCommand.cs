using jalnemex.strategy.currency;
using jalnemex.strategy.multiplayer;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// After the next opponent's match is paid for during a battle search, the battle's snapshot of
    /// the player's resources loses the match cost too.
    /// </summary>
    public class RemoveMatchCostFromResourcesCommand : Command
    {
        [Inject]
        public BattleModel BattleModel { get; set; }

        [Inject]
        public MatchMakingModel MatchMakingModel { get; set; }

        [Inject]
        public CostService CostService { get; set; }

        public override void Execute()
        {
            var match = MatchMakingModel.CurrentMatchDescriptions;
            BattleModel.BaseResources[match.CurrencyType] -= CostService.GetReducedMatchmakingCost(match.Price);
        }
    }
}
