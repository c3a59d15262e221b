/*
 * Turns each buffer of StarBonusModel into a two-column string row. It then hands the CSV text
 * built by the parser to the saver under the StarBonusModel resource type.
 */
namespace jalnemex.strategy.starBonus
{
    using System.Collections.Generic;
    using jalnemex.strategy.services;
    using jalnemex.strategy.strings;
    using strange.extensions.command.impl;

    /// <summary>
    /// Writes one row per buffer, "StarCount|FlushTimestamp ticks", in buffer order; the order
    /// InitializeStarBonusModelCommand reads back.
    /// </summary>
    public class SaveStarBonusModelCommand : Command
    {
        [Inject]
        public StarBonusModel StarBonusModel { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        public override void Execute()
        {
            var rows = new List<string[]>();
            for (int i = 0; i < StarBonusModel.Buffers.Count; i++)
            {
                var buffer = StarBonusModel.Buffers[i];
                // Saving raw ticks keeps the timestamp exact to 100 nanoseconds, but the
                // DateTimeKind is not stored.
                rows.Add(new[] { buffer.StarCount.ToString(), buffer.FlushTimestamp.Ticks.ToString() });
            }
            ResourceSaverService.SaverFileString(ResourceType.StarBonusModel, CSVFileParserService.GetDataStringFromRowDataList(rows));
        }
    }
}
