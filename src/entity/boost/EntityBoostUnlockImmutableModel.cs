/*
 * Pairs an entity type, set once by the constructor, with an unlock level.
 */
using System;

namespace jalnemex.strategy.entity.boost
{
    public class EntityBoostUnlockImmutableModel : ITypeable
    {
        /// <summary>
        /// Defaults to zero until a caller assigns it.
        /// </summary>
        public int UnlockLevel;
        public EntityBoostUnlockImmutableModel(EntityType type)
        {
            Type = type;
        }

        public EntityType Type
        {
            get;
            private set;
        }
    }
}
