/*
 * Reads the BattleModel part of the current cached battle through BattleCacheService and sets the
 * cup values on the injected BattleModel.
 */
using jalnemex.strategy.scene.battlesite;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class LoadCachedBattleModelCommand : Command
    {
        private enum EntryColumns
        {
            CupsVictory,
            CupsDefeat,
        }

        [Inject]
        public BattleCacheService BattleCacheService { get; set; }

        [Inject]
        public BattleModel BattleModel { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        public override void Execute()
        {
            Deserialize(BattleCacheService.LoadFile(strings.ResourceType.BattleModel), BattleModel);
        }

        /// <summary>
        /// Only the first CSV row is used: column 0 becomes CupMaximum and column 1 becomes
        /// CupPenalty. EarnedCups starts equal to the penalty, so a row "30,12" gives a maximum of
        /// 30 and 12 earned. When the parser yields no rows, the model is unchanged.
        /// </summary>
        private void Deserialize(string data, BattleModel model)
        {
            var lines = CSVFileParserService.GetRowDataListFromDataString(data, false);

            if (lines.Count > 0)
            {
                var values = lines[0];
                BattleModel.CupMaximum = int.Parse(values[(int)EntryColumns.CupsVictory]);
                BattleModel.CupPenalty = int.Parse(values[(int)EntryColumns.CupsDefeat]);
                BattleModel.EarnedCups = BattleModel.CupPenalty;
            }
        }
    }
}
