/*
 * Saves research progress as CSV. Each entry in ResearchSetModel.Research becomes a two-column
 * row, the type name and the level, written in the dictionary's enumeration order. The rows are
 * joined into one string and written to the ResearchModels resource.
 */
using System.Collections.Generic;
using jalnemex.strategy.http;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class SaveResearchSetModelCommand : Command
    {
        #region Injections

        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public ResearchSetModel ResearchSetModel { get; set; }

        #endregion

        public override void Execute()
        {
            var list = new List<string[]>();

            foreach (var pair in this.ResearchSetModel.Research)
            {
                // Only the value's own Type and Level are written, not the dictionary key.
                list.Add(new[] { pair.Value.Type.ToString(), pair.Value.Level.ToString() });
            }

            var data = this.CSVFileParserService.GetDataStringFromRowDataList(list);

            ResourceSaverService.SaverFileString(ResourceType.ResearchModels, data);
        }
    }
}
