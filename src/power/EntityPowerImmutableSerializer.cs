/*
 * Builds an EntityPowerImmutableModel from one JsonData row. Serializing is not supported and
 * throws NotSupportedException. The entity type is read by enum name and the ID through TryInt.
 * The per-level power values come from the columns matching the Power pattern, which
 * RowCollectionCsvParser collects into a pooled list and which are then copied into a new Powers
 * list.
 */
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using jalnemex.core.pools;
using jalnemex.core.serialization;
using jalnemex.strategy.entity;
using LitJson;

namespace jalnemex.strategy.power
{
    //----------------------------------------------------------------------
    // Entity immutable model serializer.
    //----------------------------------------------------------------------
    public class EntityPowerImmutableSerializer : ISerializer<EntityPowerImmutableModel>
    {
        public const string EntityType = "EntityType";
        public const string ID = "ID";
        /// <summary>
        /// Matches column keys such as "Power(Level3)" and captures the level digits.
        /// </summary>
        public const string Power = @"^Power\(Level(\d+)\)$";
        
        private RowCollectionCsvParser powerParser;
        
        public EntityPowerImmutableSerializer()
        {
            powerParser = new RowCollectionCsvParser(Power);
        }

        public void Serialize(EntityPowerImmutableModel value, JsonData jsonData)
        {
            throw new System.NotSupportedException();
        }

        public EntityPowerImmutableModel Deserialize(JsonData jsonData)
        {
            var value = new EntityPowerImmutableModel()
            {
                Type = EnumParser.Default.GetEnumElementFromName<EntityType>(jsonData.GetByKey(EntityType).ToString()),
                ID = jsonData.GetByKey(ID).TryInt(),
            };
            
            var levels = ListPool<int>.Allocate();
            // When Parse returns false, Powers stays null, and the model then reports 0 power at
            // every level.
            if (powerParser.Parse(jsonData, levels))
            {
                // The values are copied because the pooled list is freed below and may be reused
                // elsewhere.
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
