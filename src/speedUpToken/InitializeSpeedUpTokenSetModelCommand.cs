/*
 * Builds the speed-up token inventory from the saved CSV file, one token type name and count per
 * row, and puts it in SpeedUpTokenSetModel, replacing any earlier inventory.
 */
using System.Collections.Generic;
using jalnemex.strategy.services;
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace jalnemex.strategy.speedUpToken
{
    [UsedImplicitly]
    public class InitializeSpeedUpTokenSetModelCommand : Command
    {
        [Inject] public ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject] public CSVFileParserService CSVFileParserService { get; set; }
        [Inject] public EnumParser EnumParser { get; set; }
        [Inject] public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }

        public override void Execute()
        {
            LoadInstance();
        }

        void LoadInstance()
        {
            string dataString = ResourceLoaderService.LoadFile(strings.ResourceType.SpeedUpTokenInventory);
            // The saved inventory is written without a header row.
            var rows = CSVFileParserService.GetRowDataListFromDataString(dataString, false);

            Dictionary<SpeedUpTokenType, int> inventory = new Dictionary<SpeedUpTokenType, int>();
            SpeedUpTokenType tokenType;
            int tokenCount = 0;
            // Names are parsed into SpeedUpTokenType and counts with int.Parse; a repeated type
            // makes Dictionary.Add throw.
            foreach (var row in rows)
            {
                tokenType = EnumParser.GetEnumElementFromName<SpeedUpTokenType>(row[(int) InstanceEntryColumns.TokenType]);
                tokenCount = int.Parse(row[(int) InstanceEntryColumns.Count]);
                inventory.Add(tokenType, tokenCount);
            }

            // With no saved rows, a new player starts with 10 each of Token1 to Token3 and 3 of
            // Token4. Saving writes every entry, zero counts included, so a player who spends all
            // tokens still has rows and does not get this set again.
            if (rows.Count == 0)
            { 
                inventory.Add(SpeedUpTokenType.Token1,10);
                inventory.Add(SpeedUpTokenType.Token2,10);
                inventory.Add(SpeedUpTokenType.Token3,10);
                inventory.Add(SpeedUpTokenType.Token4,3);
            }

            SpeedUpTokenSetModel.Inventory = inventory;
            SpeedUpTokenSetModel.TargetDescription = null;
        }

        /// <summary>
        /// Column positions in each saved row: 0 holds the type name, 1 holds the count.
        /// </summary>
        private enum InstanceEntryColumns
        {
            TokenType,
            Count
        }
    }
}
