/*
 * Fills StarBonusModel from two CSV sources read through the resource loader and the CSV parser.
 * The description gives the threshold, the cooldown and how many buffers exist. The save restores
 * each buffer's star count and flush time by row position. The buffer list is rebuilt from scratch
 * on every run.
 */
namespace jalnemex.strategy.starBonus
{
    using System;
    using System.Collections.Generic;
    using jalnemex.strategy.services;
    using jalnemex.strategy.strings;
    using strange.extensions.command.impl;
    using System.Globalization;

    /// <summary>
    /// Builds the star bonus model from its description (a header, then one row
    /// "StarThreshold,BufferCount,CooldownHours") and the saved buffers (rows "StarCount|ticks" that
    /// SaveStarBonusModelCommand writes). Buffers missing from the save start empty.
    /// </summary>
    public class InitializeStarBonusModelCommand : Command
    {
        private enum DescriptionColumns
        {
            StarThreshold = 0,
            BufferCount = 1,
            CooldownHours = 2
        }

        private enum BufferColumns
        {
            StarCount = 0,
            FlushTimestamp = 1
        }

        [Inject]
        public StarBonusModel StarBonusModel { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        public override void Execute()
        {
            List<string[]> description = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.StarBonusDescription), true);
            // Only the first data row counts. An empty description makes this index throw, which
            // stops the command before the model is touched.
            var row = description[0];
            StarBonusModel.StarThreshold = int.Parse(row[(int)DescriptionColumns.StarThreshold]);
            // The invariant culture makes a value such as 1.5 parse the same way on devices whose
            // locale uses a decimal comma.
            StarBonusModel.CooldownHours = float.Parse(row[(int)DescriptionColumns.CooldownHours], CultureInfo.InvariantCulture);
            int bufferCount = int.Parse(row[(int)DescriptionColumns.BufferCount]);

            List<string[]> saved = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.StarBonusModel), false);
            // Clearing first means a second run replaces the buffers instead of appending to them.
            StarBonusModel.Buffers.Clear();
            // The description decides the length, not the save. With bufferCount 3 and one saved
            // row, buffer 0 is restored and buffers 1 and 2 stay as new StarBonusBuffer instances.
            // Saved rows past bufferCount are ignored.
            for (int i = 0; i < bufferCount; i++)
            {
                var buffer = new StarBonusBuffer();
                if (i < saved.Count)
                {
                    buffer.StarCount = int.Parse(saved[i][(int)BufferColumns.StarCount]);
                    // The ticks rebuild the exact saved instant, with DateTimeKind Unspecified.
                    buffer.FlushTimestamp = new DateTime(long.Parse(saved[i][(int)BufferColumns.FlushTimestamp]));
                }
                StarBonusModel.Buffers.Add(buffer);
            }
        }
    }
}
