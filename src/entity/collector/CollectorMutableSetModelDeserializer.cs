/*
 * Reuses the generic identifiable-set deserializer for collector models.
 */
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.collector
{
    public class CollectorMutableSetModelDeserializer : IdentifiableSetModelDeserializer<CollectorMutableModel> { }
}
