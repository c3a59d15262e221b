/*
 * Wraps the loot map keyed by entity ID; the map stays null until the deserializer assigns it.
 */
using jalnemex.core;
using jalnemex.strategy.currency;
using System.Collections.Generic;

namespace jalnemex.strategy.entity.loot
{
    public class EntityLootSetModel
    {
        public Dictionary<int, EntityLootMutableModel> Instances;
        public EntityLootSetModel()
        {
        }

		public EntityLootMutableModel GetInstance(int ID)
        {
			return Instances.ContainsKey(ID) ? Instances[ID] : null; 
        }
	}
}
