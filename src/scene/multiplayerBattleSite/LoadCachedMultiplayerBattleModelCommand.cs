/*
 * Multiplayer variant of the cached battle loader. It reads the BattleModel part of the current
 * cached battle and stores the two cup values on the shared BattleEntry as trophy reward and
 * penalty.
 */
using jalnemex.strategy.scene.battlesite;
using strange.extensions.command.impl;
namespace jalnemex.strategy.scene.multiplayerBattleSite
{
    public class LoadCachedMultiplayerBattleModelCommand : Command
    {
        private enum BattleEntryColumns
        {
            CupsVictory,
            CupsDefeat,
        }

        [Inject]
        public BattleCacheService BattleCacheService { get; set; }

        [Inject]
        public battlesite.BattleEntry BattleEntry { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        public override void Execute()
        {
            DeserializeBattleEntry(BattleCacheService.LoadFile(strings.ResourceType.BattleModel), BattleEntry);
        }

        /// <summary>
        /// Only the first CSV row is read: column 0 becomes trophyReward and column 1 becomes
        /// trophyPenalty, so "30,12" gives a reward of 30 and a penalty of 12. Unlike
        /// LoadCachedBattleModelCommand, no earned value is set. With no rows, the entry is
        /// unchanged.
        /// </summary>
        private void DeserializeBattleEntry(string data, BattleEntry entry)
        {
            var lines = CSVFileParserService.GetRowDataListFromDataString(data, false);

            if (lines.Count > 0)
            {
                var values = lines[0];
                entry.trophyReward = int.Parse(values[(int)BattleEntryColumns.CupsVictory]);
                entry.trophyPenalty = int.Parse(values[(int)BattleEntryColumns.CupsDefeat]);
            }
        }
    }
}
