using jalnemex.strategy.serialization;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Writes the queued battle entries in queue order, separated by '@', the form
    /// BattleCacheModelDeserializer reads back.
    /// </summary>
    public class BattleCacheModelSerializer : ISerializer<BattleCacheModel, string>
    {
        public string Serialize(BattleCacheModel instance)
        {
            return string.Join("@", instance.CachedBattles);
        }
    }
}
