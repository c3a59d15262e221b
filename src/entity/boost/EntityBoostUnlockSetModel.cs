/*
 * Maps entity types to their boost unlock records; GetDescription returns null for a type without
 * one, and Descriptions must be assigned before it is called.
 */
using System.Collections.Generic;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.entity.boost
{
    public class EntityBoostUnlockSetModel
    {
		public Dictionary<EntityType, EntityBoostUnlockImmutableModel> Descriptions;

		public EntityBoostUnlockImmutableModel GetDescription(EntityType type)
		{
			return Descriptions.ContainsKey(type) ? Descriptions[type] : null;
		}
    }
}
