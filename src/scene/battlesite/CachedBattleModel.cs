/*
 * One cached battle, held as raw text per resource type. The dictionary starts empty and is filled
 * by CachedBattleModelDeserializer.
 */
using System.Collections.Generic;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.scene.battlesite
{
    public class CachedBattleModel
    {
        public Dictionary<ResourceType, string> Data;

        public CachedBattleModel()
        {
            Data = new Dictionary<ResourceType, string>();
        }
    }
}
