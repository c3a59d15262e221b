/*
 * Serializes sets of collector progress models through the generic set model serializer.
 */
#region

using jalnemex.strategy.serialization;

#endregion

namespace jalnemex.strategy.entity.collector
{
    public class CollectorMutableSetModelSerializer : SetModelSerializer<CollectorMutableModel>
    {
    }
}
