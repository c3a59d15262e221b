/*
 * Fills an experience set model from two CSV texts, one holding the level thresholds and one
 * holding the experience awards.
 */
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.experience
{
    public class ExperienceSetModelDeserializer : IDeserializer<ExperienceSetModel, string[]>
    {
        /// <summary>
        /// These are index positions in the data array, not CSV columns.
        /// </summary>
        private enum Entry
        {
            ExperienceImmutable = 0,
            ExperienceAwardImmutable = 1
        }

        [Inject]
        public ExperienceImmutableModelDeserializer ExperienceImmutableModelDeserializer { get; set; }

        [Inject]
        public TypeableSetModelDeserializer<ExperienceAwardImmutableModel> ExperienceAwardImmutableDeserializer { get; set; }

        public ExperienceSetModel Deserialize(string[] data)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// data[0] fills ExperienceDescriptions on the given instance in place. data[1] is parsed
        /// into a new award collection that is then assigned to ExperienceAwardDescriptions.
        /// </summary>
        public void Deserialize(string[] data, ExperienceSetModel instance)
        {
            ExperienceImmutableModelDeserializer.Deserialize(data[(int)Entry.ExperienceImmutable], instance);
            instance.ExperienceAwardDescriptions = ExperienceAwardImmutableDeserializer.Deserialize(data[(int)Entry.ExperienceAwardImmutable]);
        }
    }
}
