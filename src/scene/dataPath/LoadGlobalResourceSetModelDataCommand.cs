/*
 * Loads game configs, then parses the global resource description CSV into
 * ResourceSetModel.GlobalResourceDescriptions, keyed by resource type. Each row becomes a
 * ResourceImmutableModel; rows that throw are logged and skipped. Last, ResourceDescriptions is
 * given a new empty dictionary, so GetResourceDescription does not meet a null local table.
 */
using System.Collections.Generic;
using jalnemex.core.persistance;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.dataPath
{
    public class LoadGlobalResourceSetModelDataCommand : Command
    {
        #region Injections

        [Inject(ResourceType.GlobalResourceDescriptions)]
        public string GlobalResourceDescriptionsPath { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject(FileLoaderType.Resource)]
        public IStringFileLoaderService ResourceFileLoaderService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        [Inject]
        public ResourceSetModel ResourceSetModel { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        #endregion

        #region Command Implementation

        public override void Execute()
        {
            GameConfigs.Load();
            Initialize();
            // Replaces any ResourceDescriptions already present, so a local load has to run after
            // this command to keep its entries.
            ResourceSetModel.ResourceDescriptions = new Dictionary<ResourceType, ResourceImmutableModel>();
        }

        #endregion

        #region Private Methods

        public void Initialize()
        {
            // A new dictionary on each run, so a repeated run meets no duplicate keys left from
            // the previous load.
            ResourceSetModel.GlobalResourceDescriptions = new Dictionary<ResourceType, ResourceImmutableModel>();

            List<string[]> globalResourceDescriptions = CSVFileParserService.GetRowDataListFromDataString(ResourceFileLoaderService.LoadFile(GlobalResourceDescriptionsPath), true);
            ParseDescriptions(globalResourceDescriptions, ResourceSetModel.GlobalResourceDescriptions);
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
                    // Column 2 is optional: a name EnumParser does not recognise leaves
                    // FileSaverType.None instead of failing the row.
                    saverTypeString = row[2].Trim(' ');
                    if (EnumParser.IsEnumElementDefined<FileSaverType>(saverTypeString))
                    {
                        saverType = EnumParser.GetEnumElementFromName<FileSaverType>(saverTypeString);
                    }

                    // A row with fewer than four columns throws on indexing, and only that row is
                    // lost.
                    description = new ResourceImmutableModel(
                        EnumParser.GetEnumElementFromName<ResourceType>(row[0].Trim(' ')),
                        EnumParser.GetEnumElementFromName<FileLoaderType>(row[1].Trim(' ')),
                        saverType,
                        row[3].Trim(' '));
                    // Add throws on a repeated resource type, so the first row for a type is kept
                    // and later ones are logged.
                    dictionary.Add(description.ResourceType, description);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("Exception :: " + e.Message + " " + e.StackTrace);
                }
            }
        }
        #endregion
    }
}
