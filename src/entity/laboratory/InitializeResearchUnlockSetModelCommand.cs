/*
 * Fills the shared ResearchUnlockSetModel from two CSV resources. The army max-level file goes
 * into ArmyMaxLevelDescriptions, keyed by EntityType, and then the research unlock file goes into
 * MaxLevelDescriptions, keyed by ResearchType. Both files use the same row layout: a type name, a
 * level count, then that many integers. Each run replaces both dictionaries, so running the
 * command again rebuilds them from the files instead of merging.
 */
using System.Collections.Generic;
using jalnemex.strategy.http;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
    public class InitializeResearchUnlockSetModelCommand : Command
    {
        /// <summary>
        /// Column layout shared by both files. A row with the columns name, 3, 1, 2, 4 gives
        /// LevelCount 3 and MaxLevels [1, 2, 4]; any columns after the first LevelCount values are
        /// ignored.
        /// </summary>
        private enum EntryColumns
        {
            Type = 0,
            LevelCount = 1,
            LevelSpecificDataStart = 2,
        }

        #region Injections

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }


        [Inject]
        public ResearchUnlockSetModel ResearchUnlockSetModel { get; set; }

        #endregion
        public InitializeResearchUnlockSetModelCommand()
        {
        }

        public override void Execute()
        {
            List<string[]> list = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.ArmyEntityMaxLevelDescriptions), true);

            ParseArmyResearchUnlockDescriptions(list);

            list = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.ResearchUnlockDescriptions), true);

            ParseResearchUnlockDescriptions(list);
        }

        private void ParseArmyResearchUnlockDescriptions(List<string[]> list)
        {
            // A new dictionary is assigned before parsing, so a row that throws leaves only the
            // rows before it in the model.
            ResearchUnlockSetModel.ArmyMaxLevelDescriptions = new Dictionary<EntityType, ArmyResearchUnlockImmutableModel>();

            foreach (string[] array in list)
            {
                var type = EnumParser.GetEnumElementFromName<EntityType>(array[(int)EntryColumns.Type]);
                var researchSetModel = new ArmyResearchUnlockImmutableModel(type);

                // int.Parse throws FormatException on a non-numeric count. A count larger than the
                // row's value columns makes the loop below read past the array and throw.
                researchSetModel.LevelCount = int.Parse(array[(int)EntryColumns.LevelCount]);

                researchSetModel.MaxLevels = new List<int>();

                int entryColumnOffset = (int)EntryColumns.LevelSpecificDataStart;
                for (var level = 0; level < researchSetModel.LevelCount; level++)
                {
                    researchSetModel.MaxLevels.Add(int.Parse(array[entryColumnOffset + level]));
                }

                // Dictionary.Add throws ArgumentException when a type appears twice, which stops
                // the rest of the file from loading.
                ResearchUnlockSetModel.ArmyMaxLevelDescriptions.Add(type, researchSetModel);
            }
        }

        private void ParseResearchUnlockDescriptions(List<string[]> list)
        {
            // Same parsing as the army file, but the rows become ResearchUnlockImmutableModel
            // entries keyed by ResearchType.
            ResearchUnlockSetModel.MaxLevelDescriptions = new Dictionary<ResearchType, ResearchUnlockImmutableModel>();

            foreach (string[] array in list)
            {
                var type = EnumParser.GetEnumElementFromName<ResearchType>(array[(int)EntryColumns.Type]);
                var researchSetModel = new ResearchUnlockImmutableModel(type);

                researchSetModel.LevelCount = int.Parse(array[(int)EntryColumns.LevelCount]);

                researchSetModel.MaxLevels = new List<int>();

                int entryColumnOffset = (int)EntryColumns.LevelSpecificDataStart;
                for (var level = 0; level < researchSetModel.LevelCount; level++)
                {
                    researchSetModel.MaxLevels.Add(int.Parse(array[entryColumnOffset + level]));
                }

                ResearchUnlockSetModel.MaxLevelDescriptions.Add(type, researchSetModel);
            }
        }
    }
}
