/*
 * Builds MatchMakingModel's table of match descriptions from a CSV resource. Each row holds a
 * level, a currency type name and a price, and becomes a MatchImmutableModel keyed by that level.
 * Execute only calls Initialize, which loads the file and parses it.
 */
using System.Collections.Generic;
using jalnemex.strategy.currency;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.multiplayer
{
    public class InitializeMatchMakingModelCommand : Command
    {
        public InitializeMatchMakingModelCommand()
        {
        }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public MatchMakingModel MatchMakingModel { get; set; }

        public override void Execute()
        {
            Initialize();
        }

        public void Initialize()
        {
            List<string[]> descriptionData =
                CSVFileParserService.GetRowDataListFromDataString(
                    ResourceLoaderService.LoadFile(ResourceType.MatchMakingDescription), true);

            ParseMatchDescriptions(descriptionData);
        }

        private void ParseMatchDescriptions(List<string[]> list)
        {
            // A new dictionary is made on each run, so running the command again rebuilds the
            // table instead of merging into it.
            this.MatchMakingModel.MatchDescriptions = new Dictionary<int, MatchImmutableModel>();

            for (var index = 0; index < list.Count; index++)
            {
                var cell = list[index];

                // int.Parse throws FormatException on a cell that is blank or not numeric.
                var level = int.Parse(cell[(int)EntryColumns.Level]);
                var currencyType = EnumParser.GetEnumElementFromName<CurrencyType>(cell[(int)EntryColumns.CurrencyType]);
                var price = int.Parse(cell[(int)EntryColumns.Price]);
                var immutableModel = new MatchImmutableModel(price, currencyType);

                // Dictionary.Add throws ArgumentException if two rows give the same level.
                this.MatchMakingModel.MatchDescriptions.Add(level, immutableModel);
            }
        }

        /// <summary>
        /// Column indexes within a row: Level is 0, CurrencyType is 1, Price is 2.
        /// </summary>
        private enum EntryColumns
        {
            Level,
            CurrencyType,
            Price
        }
    }
}
