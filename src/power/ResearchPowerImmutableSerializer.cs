/*
 * Builds a ResearchPowerImmutableModel from one JsonData row; calling Serialize throws
 * NotSupportedException. The research type is read by enum name and the ID through TryInt.
 * RowCollectionCsvParser collects the values from the columns matching the Power pattern into a
 * pooled list, and these are copied into a new Powers list on the model.
 */
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using jalnemex.core.pools;
using jalnemex.core.serialization;
using jalnemex.strategy.entity.laboratory;
using LitJson;

namespace jalnemex.strategy.power
{
    //----------------------------------------------------------------------
    // Research immutable model serializer.
    //----------------------------------------------------------------------
    public class ResearchPowerImmutableSerializer : ISerializer<ResearchPowerImmutableModel>
    {
        public const string ResearchType = "ResearchType";
        public const string ID = "ID";
        /// <summary>
        /// Matches column keys of the form "Power(LevelN)", with N captured as digits.
        /// </summary>
        public const string Power = @"^Power\(Level(\d+)\)$";
        
        private RowCollectionCsvParser powerParser;
        
        public ResearchPowerImmutableSerializer()
        {
            powerParser = new RowCollectionCsvParser(Power);
        }

        public void Serialize(ResearchPowerImmutableModel value, JsonData jsonData)
        {
            throw new System.NotSupportedException();
        }

        public ResearchPowerImmutableModel Deserialize(JsonData jsonData)
        {
            var value = new ResearchPowerImmutableModel()
            {
                Type = EnumParser.Default.GetEnumElementFromName<ResearchType>(jsonData.GetByKey(ResearchType).ToString()),
                ID = jsonData.GetByKey(ID).TryInt(),
            };
            
            var levels = ListPool<int>.Allocate();
            // If the parser reports failure, Powers remains null, and both model getters then
            // return 0.
            if (powerParser.Parse(jsonData, levels))
            {
                // A fresh list is needed because the pooled list goes back to the pool right after
                // this loop.
                value.Powers = new List<int>();
                for (int i = 0; i < levels.Count; i++)
                {
                    value.Powers.Add(levels[i]);
                }
            }
            ListPool<int>.Free(ref levels);
            
            return value;
        }
    }
}
