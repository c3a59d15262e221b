/*
 * Writes the player league model back to the trophies resource as a single CSV row, in the column
 * order the initialize command reads.
 */
using jalnemex.strategy.services;
using strange.extensions.command.impl;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.league
{
    public class SavePlayerLeagueModelCommand : Command
    {
        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public PlayerLeagueModel PlayerLeagueModel { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        public override void Execute()
        {
            Save();
        }

        private void Save()
        {
            // The league type is written by its enum name, which
            // InitializePlayerLeagueModelCommand parses back by name.
            string[] rowDataList = new string[] { PlayerLeagueModel.Trophies.ToString(), PlayerLeagueModel.AllTimeBestTrophies.ToString(),
                                                        PlayerLeagueModel.CurrentLeagueType.ToString(), PlayerLeagueModel.CurrentDivision.ToString()
                                                    };
            string dataString = this.CSVFileParserService.GetDataStringFromRowDataList(rowDataList);
            ResourceSaverService.SaverFileString(ResourceType.TrophiesModelData, dataString);
        }
    }
}
