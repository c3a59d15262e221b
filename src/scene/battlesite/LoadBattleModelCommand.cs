/*
 * Copies a battle entry into BattleModel: opponent ID as Id, name, trophy reward as CupMaximum and
 * trophy penalty as CupPenalty, and adds one to LoadCount. A null entry leaves the model and the
 * count unchanged.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class LoadBattleModelCommand : Command
    {
        [Inject]
        public BattleModel BattleModel { get; set; }

        [Inject]
        public BattleEntry BattleEntry { get; set; }

        public override void Execute()
        {
            if (BattleEntry != null)
            {
                BattleModel.Id = BattleEntry.opponentID;
                BattleModel.Name = BattleEntry.name;
                BattleModel.CupMaximum = BattleEntry.trophyReward;
                BattleModel.CupPenalty = BattleEntry.trophyPenalty;
                BattleModel.LoadCount++;
            }
        }
    }
}
