/*
 * Specializes the generic set serializer for entity models and adds nothing of its own.
 */
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity
{
    public class EntityMutableSetModelSerializer : SetModelSerializer<EntityMutableModel>
    {
        public EntityMutableSetModelSerializer()
        {
        }
    }
}
