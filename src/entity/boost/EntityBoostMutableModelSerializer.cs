/*
 * Writes a boost record as a two-field row, the ID and then the start timestamp's default
 * ToString. This is the column order the row constructor reads back; the set serializer inherits
 * all behaviour from SetModelSerializer.
 */
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.boost
{
    public class EntityBoostMutableModelSerializer : ISerializer<EntityBoostMutableModel, string[]>
    {
        public string[] Serialize(EntityBoostMutableModel instance)
        {
            return new[]{
                instance.ID.ToString(),
                instance.BoostStartTimestamp.ToString()
            };
        }
    }

    public class EntityBoostMutableSetModelSerializer : SetModelSerializer<EntityBoostMutableModel>
    {
        
    }
}
