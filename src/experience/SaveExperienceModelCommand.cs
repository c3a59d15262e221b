/*
 * Turns the current experience value into a single-field CSV row and writes it to the experience
 * resource through ResourceSaverService.
 */
using jalnemex.strategy.services;
using strange.extensions.command.impl;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.experience
{
    public class SaveExperienceModelCommand : Command
    {
        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public ExperienceSetModel ExperienceSetModel { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        public override void Execute()
        {
            // One row with the experience, which InitializeExperienceModelCommand reads back.
            string dataString = this.CSVFileParserService.GetDataStringFromRowDataList(new string[] { ExperienceSetModel.Experience.ToString() });
            // The resource type must be the one the loader reads from, or the saved value is never
            // found.
            ResourceSaverService.SaverFileString(ResourceType.ExperienceModelData, dataString);
        }
    }
}
