/*
 * Writes the speed-up token inventory to its resource file as CSV, one row per token type with its
 * name and count, in the form InitializeSpeedUpTokenSetModelCommand reads back.
 */
using System.Collections.Generic;
using jalnemex.strategy.services;
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace jalnemex.strategy.speedUpToken
{
    [UsedImplicitly]
    public class SaveSpeedUpTokenInventoryCommand : Command
    {
        [Inject] public ResourceSaverService ResourceSaverService { get; set; }
        [Inject] public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }
        [Inject] public CSVFileParserService CSVFileParserService { get; set; }

        public override void Execute()
        {
            List<string[]> rows = new List<string[]>();
            // Every entry is written, zero counts included. The enum name is written so the loader
            // can parse it back by name, and no header row is added.
            foreach (var token in SpeedUpTokenSetModel.Inventory)
            {
                rows.Add(new string[]
                {
                    token.Key.ToString(),
                    token.Value.ToString()
                });
            }

            string dataString = CSVFileParserService.GetDataStringFromRowDataList(rows);
            ResourceSaverService.SaverFileString(strings.ResourceType.SpeedUpTokenInventory, dataString);
        }
    }
}
