/*
 * Fills the settings model. It sets default values first, then loads the settings resource and
 * parses it into CSV rows. The defaults are overwritten from the row only when exactly one row is
 * present. It reads the column order that SaveSettingsModelCommand writes, so the two must stay in
 * step.
 */
using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.settings.controller
{
    public class InitializeSettingsModelCommand : Command
    {
        [Inject] public ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject] public CSVFileParserService CSVFileParserService { get; set; }
        [Inject] public SettingsModel SettingsModel { get; set; }

        /// <summary>
        /// These are column indices into the single saved row, and their order must match the array
        /// built by the save command.
        /// </summary>
        private enum EntryColumns
        {
            Music,
            SoundEffects,
            HighDefinition
        }

        public override void Execute()
        {
            // These defaults remain when the file yields zero rows or more than one row.
            SettingsModel.MusicEnabled = false;
            SettingsModel.SoundEffectsEnabled = false;
            SettingsModel.HighDefinitionEnabled = true;

            string dataString = ResourceLoaderService.LoadFile(ResourceType.SettingsModelData);

            List<string[]> dataList = CSVFileParserService.GetRowDataListFromDataString(dataString, false);

            ParseSettings(dataList);
        }

        private void ParseSettings(List<string[]> list)
        {
            // Only a single row is applied. A row with fewer than three cells throws
            // IndexOutOfRangeException, and a cell other than "True" or "False" (case-insensitive)
            // makes bool.Parse throw FormatException.
            if(list.Count == 1)
            {
                string[] settings = list[0];

                SettingsModel.MusicEnabled = bool.Parse(settings[(int)EntryColumns.Music]);
                SettingsModel.SoundEffectsEnabled = bool.Parse(settings[(int)EntryColumns.SoundEffects]);
                SettingsModel.HighDefinitionEnabled = bool.Parse(settings[(int)EntryColumns.HighDefinition]);
            }
        }
    }
}
