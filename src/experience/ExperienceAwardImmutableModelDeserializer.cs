/*
 * Turns one split CSV row into an experience-award model: the entity type comes from column 0, a
 * level count from column 1, and one experience value per level from the columns after that.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.serialization;
using System.Collections.Generic;

namespace jalnemex.strategy.experience
{
    public class ExperienceAwardImmutableModelDeserializer : IDeserializer<ExperienceAwardImmutableModel, string[]>
    {
        /// <summary>
        /// LevelSpecificDataStart comes out as 2, the first column that holds a per-level value.
        /// </summary>
        private enum EntryColumns
        {
            EntityType = 0,
            LevelCount = 1,
            LevelSpecificDataStart
        }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public ExperienceAwardImmutableModel Deserialize(string[] data)
        {
            EntityType entityType = this.EnumParser.GetEnumElementFromName<EntityType>(data[(int)EntryColumns.EntityType]);
            ExperienceAwardImmutableModel experienceAwardImmutabale = new ExperienceAwardImmutableModel(entityType);
            Deserialize(data, experienceAwardImmutabale);

            return experienceAwardImmutabale;
        }

        /// <summary>
        /// For the row ["X", "3", "10", "20", "30"], LevelCount is 3 and Experiences becomes [10,
        /// 20, 30]. Extra trailing columns are ignored. Fewer columns than LevelCount + 2 makes the
        /// index throw.
        /// </summary>
        public void Deserialize(string[] data, ExperienceAwardImmutableModel instance)
        {
            instance.LevelCount = int.Parse(data[(int)EntryColumns.LevelCount]);
            int dataIndex = (int)EntryColumns.LevelSpecificDataStart;

            List<int> experiences = new List<int>();
            int experience = 0;

            for (int i = 0; i < instance.LevelCount; ++i)
            {
                experience = int.Parse(data[dataIndex + i]);
                experiences.Add(experience);
            }

            instance.Experiences = experiences;
        }
    }
}
