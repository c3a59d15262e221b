/*
 * Resets the experience set model to experience 0 and level 1, then reads the saved experience and
 * loads the level and award tables. Finally it sets the maximum level and works out the player
 * level.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.serialization;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.experience
{
    public class InitializeExperienceModelCommand : Command
    {
        [Inject]
        public ExperienceSetModel ExperienceSetModel { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public ExperienceSetModelDeserializer ExperienceSetModelDeserializer { get; set; }

        private enum EntryColumns
        {
            Experience = 0,
        }

        public override void Execute()
        {
            // These defaults stay in place when the saved data does not have exactly one row.
            ExperienceSetModel.Experience = 0;
            ExperienceSetModel.Level = 1;

            string experienceData = ResourceLoaderService.LoadFile(ResourceType.ExperienceModelData);
            List<string[]> experienceList = this.CSVFileParserService.GetRowDataListFromDataString(experienceData, false);

            ParseExperienceData(experienceList);

            // The level text must come first in the array and the award text second, to match the
            // indices the deserializer reads.
            ExperienceSetModelDeserializer.Deserialize(new[] { ResourceLoaderService.LoadFile(ResourceType.ExperienceDescription), ResourceLoaderService.LoadFile(ResourceType.DestroyedEntityExperienceDescription) }, ExperienceSetModel);

            // LevelMax is the number of level rows, so this has to run after the descriptions are
            // deserialized. CalculatePlayerLevel runs last, once experience, descriptions and
            // LevelMax are all set.
            ExperienceSetModel.LevelMax = ExperienceSetModel.ExperienceDescriptions.Count;
            ExperienceSetModel.CalculatePlayerLevel();
        }

        private void ParseExperienceData(List<string[]> list)
        {
            // Only a single row is read. Zero rows or several rows leave experience at 0.
            if (list.Count == 1)
            {
                string[] row = list[0];

                int experience = int.Parse(row[(int)EntryColumns.Experience]);

                ExperienceSetModel.Experience = experience;
            }
        }
    }
}
