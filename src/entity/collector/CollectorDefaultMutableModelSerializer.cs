/*
 * Turns a collector model into a default saved row in the column order the deserializer reads: ID
 * and currency, then a produced amount of zero, an empty collection timestamp and the Empty state.
 * The deserializer reads that empty timestamp back as the current time.
 */
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.collector
{
    public class CollectorDefaultMutableModelSerializer : ISerializer<CollectorMutableModel, string[]>
    {
        public string[] Serialize(CollectorMutableModel instance)
        {
            return new string[]
            {
                instance.ID.ToString(),
                instance.CurrencyType.ToString(),
                "0",
                string.Empty,
                CollectorStateType.Empty.ToString()
            };
        }
    }
}
