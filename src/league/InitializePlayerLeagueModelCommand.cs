/*
 * Resets the player league model, then reads its saved trophies, best trophies, league type and
 * division from a one-row CSV. It looks up the matching league and stores it on the model.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using jalnemex.strategy.services;
using UnityEngine;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.league
{
    public class InitializePlayerLeagueModelCommand : Command
    {
        /// <summary>
        /// Column order matches the order in which SavePlayerLeagueModelCommand writes the row.
        /// </summary>
        private enum EntryColumns
        {
            Trophies = 0,
            AllTimeBestTrophies = 1,
            CurrentLeagueType = 2,
            CurrentDivision = 3
        }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public LeagueModel LeagueModel { get; set; }

        [Inject]
        public PlayerLeagueModel PlayerLeagueModel { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public override void Execute()
        {
            // These defaults are used when the saved file does not have exactly one row.
            PlayerLeagueModel.Trophies = 0;
            PlayerLeagueModel.AllTimeBestTrophies = 0;
            PlayerLeagueModel.CurrentLeagueType = LeagueType.None;
            PlayerLeagueModel.CurrentDivision = 0;
            string trophyData = ResourceLoaderService.LoadFile(ResourceType.TrophiesModelData);
            List<string[]> trophiesList = this.CSVFileParserService.GetRowDataListFromDataString(trophyData, false);
            ParseData(trophiesList);
            // The lookup runs even with the defaults, so LeagueType.None with division 0 is looked
            // up too.
            LeagueImmutableInfo league = this.LeagueModel.GetLeague(this.PlayerLeagueModel.CurrentLeagueType, this.PlayerLeagueModel.CurrentDivision);
            this.PlayerLeagueModel.League = league;
        }

        private void ParseData(List<string[]> list)
        {
            // Zero rows or more than one row leave every field at its default.
            if (list.Count == 1)
            {
                string[] row = list[0];
                // A negative count is raised to 0, so -5 becomes 0. AllTimeBestTrophies is not
                // clamped.
                var Trophies =  Mathf.Clamp(int.Parse(row[(int)EntryColumns.Trophies]), 0 , int.MaxValue );
                // The league type column is read by name, matching the ToString form the save
                // command writes.
                LeagueType currentLeagueType = this.EnumParser.GetEnumElementFromName<LeagueType>(row[(int)EntryColumns.CurrentLeagueType]);

                PlayerLeagueModel.Trophies = Trophies;
                PlayerLeagueModel.AllTimeBestTrophies = int.Parse(row[(int)EntryColumns.AllTimeBestTrophies]);
                PlayerLeagueModel.CurrentLeagueType = currentLeagueType;
                PlayerLeagueModel.CurrentDivision = int.Parse(row[(int)EntryColumns.CurrentDivision]);
            }
        }
    }
}
