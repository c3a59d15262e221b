/*
 * Loads FakeData, then parses the local resource description CSV into
 * ResourceSetModel.ResourceDescriptions, the table GetResourceDescription checks before the global
 * one. Rows follow the same column layout as the global loader: resource type, loader type,
 * optional saver type, path. Rows that throw are logged and skipped.
 */
using System.Collections.Generic;
using jalnemex.core.persistance;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using UnityEngine;
namespace jalnemex.strategy.scene.dataPath
{
    public class LoadLocalResourceSetModelDataCommand : Command
    {
        #region Injections

        [Inject(ResourceType.ResourceDescriptions)]
        public string ResourceDescriptionsPath { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject(FileLoaderType.Resource)]
        public IStringFileLoaderService ResourceFileLoaderService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        [Inject]
        public FakeData FakeData { get; set; }

        [Inject]
        public ResourceSetModel ResourceSetModel { get; set; }

        [Inject]
        public jalnemex.core.persistance.GameConfigs GameConfig { get; set; }

        #endregion

        #region Command Implementation

        public override void Execute()
        {
            FakeData.LoadData();
            Initialize();
        }

        #endregion

        #region Private Methods

        public void Initialize()
        {
            // Replaces whatever dictionary is present, including the empty one set by
            // LoadGlobalResourceSetModelDataCommand.
            ResourceSetModel.ResourceDescriptions = new Dictionary<ResourceType, ResourceImmutableModel>();
            List<string[]> resourceDescriptions = CSVFileParserService.GetRowDataListFromDataString(ResourceFileLoaderService.LoadFile(ResourceDescriptionsPath), true);
            ParseDescriptions(resourceDescriptions, ResourceSetModel.ResourceDescriptions);
        }

        void ParseDescriptions(List<string[]> list, Dictionary<ResourceType, ResourceImmutableModel> dictionary)
        {
            ResourceImmutableModel description;
            FileSaverType saverType;
            string saverTypeString;

            foreach (string[] row in list)
            {
                try
                {
                    saverType = FileSaverType.None;
                    // Trim(' ') removes only spaces, so a name padded with tabs or line breaks is
                    // not matched.
                    saverTypeString = row[2].Trim(' ');
                    if (EnumParser.IsEnumElementDefined<FileSaverType>(saverTypeString))
                    {
                        saverType = EnumParser.GetEnumElementFromName<FileSaverType>(saverTypeString);
                    }

                    description = new ResourceImmutableModel(
                        EnumParser.GetEnumElementFromName<ResourceType>(row[0].Trim(' ')),
                        EnumParser.GetEnumElementFromName<FileLoaderType>(row[1].Trim(' ')),
                        saverType,
                        row[3].Trim(' '));
                    // A type listed twice makes Add throw; the catch keeps the first entry and
                    // logs the second.
                    dictionary.Add(description.ResourceType, description);
                }
                catch (System.Exception e)
                {
                    // Catching inside the loop lets one bad row fail without stopping the rest of
                    // the file.
                    Debug.LogError("Exception :: " + e.Message + " " + e.StackTrace);
                }
            }
        }
        #endregion
    }
}
