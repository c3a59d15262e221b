/*
 * Persists the settings model as one CSV row of three bool strings. The row is turned into text by
 * the CSV service and written to the settings resource by the saver service.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.settings
{
    public class SaveSettingsModelCommand : Command
    {
        [Inject] public ResourceSaverService ResourceSaverService { get; set; }
        [Inject] public SettingsModel SettingsModel { get; set; }
        [Inject] public CSVFileParserService CSVFileParserService { get; set; }

        public override void Execute()
        {
            Save();
        }

        private void Save()
        {
            // The column order Music, SoundEffects, HighDefinition must match the column enum used
            // when loading. For example, the default values produce "False", "False", "True".
            string[] rowData =
            { SettingsModel.MusicEnabled.ToString(), 
                SettingsModel.SoundEffectsEnabled.ToString(), 
                SettingsModel.HighDefinitionEnabled.ToString() };

            string dataString = CSVFileParserService.GetDataStringFromRowDataList(rowData);

            ResourceSaverService.SaverFileString(ResourceType.SettingsModelData, dataString);
        }
    }
}
