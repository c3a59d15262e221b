/*
 * Fills a model's level table from CSV text, mapping each row's level in column 0 to the total
 * experience needed in column 1.
 */
using jalnemex.strategy.serialization;
using System.Collections.Generic;

namespace jalnemex.strategy.experience
{
    public class ExperienceImmutableModelDeserializer : IDeserializer<ExperienceSetModel, string>
    {
        private enum EntryColumns
        {
            Level = 0,
            TotalExperienceRequired = 1
        }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        public ExperienceSetModel Deserialize(string data)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Passes true to the parser. A row "2,150" adds key 2 with value 150. A repeated level
        /// makes Dictionary.Add throw, and the old table is replaced only after every row has
        /// parsed.
        /// </summary>
        public void Deserialize(string data, ExperienceSetModel instance)
        {
            List<string[]> experienceData = this.CSVFileParserService.GetRowDataListFromDataString(data, true);

            Dictionary<int, int> experienceDescriptions = new Dictionary<int, int>();

            foreach (string[] row in experienceData)
            {
                experienceDescriptions.Add(int.Parse(row[(int)EntryColumns.Level]), int.Parse(row[(int)EntryColumns.TotalExperienceRequired]));
            }

            instance.ExperienceDescriptions = experienceDescriptions;
        }
    }
}
