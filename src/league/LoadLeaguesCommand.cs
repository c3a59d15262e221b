/*
 * Builds the league table from three CSV resources: leagues, league bonuses and star bonuses. Both
 * bonus files are first grouped into nested maps keyed by league type, then division, then
 * currency. Each league row becomes a LeagueImmutableInfo carrying its two bonus dictionaries, and
 * the whole list is handed to LeagueModel.Load in file order.
 */
using jalnemex.strategy.currency;
using System.Collections.Generic;
using jalnemex.strategy.services;
using strange.extensions.command.impl;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.league
{
    public class LoadLeaguesCommand : Command
    {
        /// <summary>
        /// The column layout of each row in the leagues file.
        /// </summary>
        private enum EntryColumns
        {
            LeagueType = 0,
            Division = 1,
            Name = 2,
            IconPath = 3,
            Trophies = 4,
            Demotion = 5
        }

        /// <summary>
        /// The two bonus files share this layout, with one currency amount per row.
        /// </summary>
        private enum EntryLeagueBonusColumns
        {
            LeagueType = 0,
            Division = 1,
            CurrencyType = 2,
            Amount = 3
        }

        private enum EntryStarBonusColumns
        {
            LeagueType = 0,
            Division = 1,
            CurrencyType = 2,
            Amount = 3
        }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        [Inject]
        public LeagueModel LeagueModel { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        public override void Execute()
        {
            // All three files are parsed with true passed as the second argument.
            List<string[]> leagueList = this.CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.Leagues), true);
            List<string[]> leagueBonusList = this.CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.LeaguesBonus), true);
            List<string[]> starBonusList = this.CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.LeaguesStarBonus), true);
            ParseLeagues(leagueList, leagueBonusList, starBonusList);
        }

        /// <summary>
        /// The bonus maps are built before the league loop so that each row can look up its
        /// bonuses.
        /// </summary>
        private void ParseLeagues(List<string[]> list, List<string[]> leagueBonusList, List<string[]> starBonusList)
        {
            var list2 = new List<LeagueImmutableInfo>();
            var starBonusMap = GetStarBonusMap(starBonusList);
            var leagueBonusMap = GetLeagueBonusMap(leagueBonusList);

            foreach (var row in list)
            {
                var id = EnumParser.GetEnumElementFromName<LeagueType>(row[(int)EntryColumns.LeagueType]);
                var division = int.Parse(row[(int)EntryColumns.Division]);

                // Arguments follow the column enum except for the last two, the league bonus and
                // then the star bonus.
                list2.Add(new LeagueImmutableInfo(
                    id,
                    row[(int)EntryColumns.Name],
                    division,
                    row[(int)EntryColumns.IconPath],
                    int.Parse(row[(int)EntryColumns.Trophies]),
                    int.Parse(row[(int)EntryColumns.Demotion]),
                    GetBonus(leagueBonusMap, id, division),
                    GetBonus(starBonusMap, id, division)));
            }

            LeagueModel.Load(list2);
        }

        /// <summary>
        /// Returns the dictionary stored in the map itself when the league and division are
        /// present. Otherwise it returns a new dictionary with Water 0 and Gold 0. For example, a
        /// division with no bonus rows still gets those two zero entries, while a division that has
        /// rows gets only the currencies listed for it.
        /// </summary>
        private Dictionary<CurrencyType, int> GetBonus(
            Dictionary<LeagueType, Dictionary<int, Dictionary<CurrencyType, int>>> map,
            LeagueType leagueType,
            int division)
        {
            var result = map.ContainsKey(leagueType) && map[leagueType].ContainsKey(division)
                ? map[leagueType][division]
                : new Dictionary<CurrencyType, int>
                {
                    { CurrencyType.Water, 0 },
                    { CurrencyType.Gold, 0 }
                };

            return result;
        }

        /// <summary>
        /// The rows (A, 1, Gold, 50) and (A, 1, Water, 20) produce map[A][1] = {Gold: 50, Water:
        /// 20}. A second row for the same league, division and currency makes Add throw.
        /// </summary>
        private Dictionary<LeagueType, Dictionary<int, Dictionary<CurrencyType, int>>> GetLeagueBonusMap(List<string[]> leagueBonusList)
        {
            var leagueBonusMap = new Dictionary<LeagueType, Dictionary<int, Dictionary<CurrencyType, int>>>();

            foreach (var row in leagueBonusList)
            {
                var leagueType = EnumParser.GetEnumElementFromName<LeagueType>(row[(int)EntryLeagueBonusColumns.LeagueType]);
                var currencyType = this.EnumParser.GetEnumElementFromName<CurrencyType>(row[(int)EntryLeagueBonusColumns.CurrencyType]);
                var amount = int.Parse(row[(int)EntryLeagueBonusColumns.Amount]);
                var division = int.Parse(row[(int)EntryLeagueBonusColumns.Division]);

                // Inner levels are created the first time a league or division appears.
                if (!leagueBonusMap.ContainsKey(leagueType))
                {
                    leagueBonusMap.Add(leagueType, new Dictionary<int, Dictionary<CurrencyType, int>>());
                }

                if (!leagueBonusMap[leagueType].ContainsKey(division))
                {
                    leagueBonusMap[leagueType].Add(division, new Dictionary<CurrencyType, int>());
                }

                leagueBonusMap[leagueType][division].Add(currencyType, amount);
            }

            return leagueBonusMap;
        }

        /// <summary>
        /// Builds the same nested structure as GetLeagueBonusMap, with the same duplicate rule,
        /// from the star bonus rows.
        /// </summary>
        private Dictionary<LeagueType, Dictionary<int, Dictionary<CurrencyType, int>>> GetStarBonusMap(List<string[]> starBonusList)
        {
            var starBonusMap = new Dictionary<LeagueType, Dictionary<int, Dictionary<CurrencyType, int>>>();

            foreach (var row in starBonusList)
            {
                var leagueType = EnumParser.GetEnumElementFromName<LeagueType>(row[(int)EntryStarBonusColumns.LeagueType]);
                var currencyType = this.EnumParser.GetEnumElementFromName<CurrencyType>(row[(int)EntryStarBonusColumns.CurrencyType]);
                var amount = int.Parse(row[(int)EntryStarBonusColumns.Amount]);
                var division = int.Parse(row[(int)EntryStarBonusColumns.Division]);

                if (!starBonusMap.ContainsKey(leagueType))
                {
                    starBonusMap.Add(leagueType, new Dictionary<int, Dictionary<CurrencyType, int>>());
                }

                if (!starBonusMap[leagueType].ContainsKey(division))
                {
                    starBonusMap[leagueType].Add(division, new Dictionary<CurrencyType, int>());
                }

                starBonusMap[leagueType][division].Add(currencyType, amount);
            }

            return starBonusMap;
        }
    }
}
