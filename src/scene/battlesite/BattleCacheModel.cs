/*
 * Holds serialized battles in first-in, first-out order, one string per battle, filled and
 * consumed by BattleCacheModelDeserializer.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.scene.battlesite
{
    public class BattleCacheModel
    {
        public Queue<string> CachedBattles = new Queue<string>();
    }
}
