/*
 * Parses one CSV row into an EntityHealthImmutableModel. Column 0 names the EntityType, column 1
 * gives a level count N, and the next N columns are hitpoints, stored in column order.
 */
using System.Collections.Generic;
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.health {
    public class EntityHealthImmutableModelDeserializer : IDeserializer<EntityHealthImmutableModel, string[]> {
        private enum EntryColumns {
            Type = 0,
            LevelCount = 1,
            HitpointsStart = 2
        }

        [Inject] public EnumParser EnumParser { get; set; }

        public EntityHealthImmutableModel Deserialize(string[] data) {
            EntityType                     type    = EnumParser.GetEnumElementFromName<EntityType>(data[(int) EntryColumns.Type]);
            EntityHealthImmutableModel immutableModel = new EntityHealthImmutableModel(type);
            Deserialize(data, immutableModel);
            return immutableModel;
        }

        public void Deserialize(string[] data, EntityHealthImmutableModel instance) {
            instance.LevelCount = int.Parse(data[(int) EntryColumns.LevelCount]);
            int                offset = (int) EntryColumns.HitpointsStart;
            List<int> hitpoints      = new List<int>();
            int                v;
            // For a row like T,3,100,200,300 this reads indices 2 to 4, giving Hitpoints [100,
            // 200, 300]. Extra columns are ignored, and fewer than 2 + N columns throw
            // IndexOutOfRangeException.
            for (int i = 0; i < instance.LevelCount; i++) {
                v = int.Parse(data[offset + i]);
                hitpoints.Add(v);
            }

            instance.Hitpoints = hitpoints;
        }
    }
}
