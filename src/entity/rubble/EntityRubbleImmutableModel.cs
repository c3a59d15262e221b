using System;
using System.Collections.Generic;
using UnityEngine;


namespace jalnemex.strategy.entity.rubble
{
    /// <summary>
    /// Represents the rubble description of an entity type in the game.
    /// </summary>
    public class EntityRubbleImmutableModel : ITypeable
    {
        /// <value>For a given entity type, how many levels are described.</value>
        public int LevelCount; 
        /// <value>For a given entity type, which rubble type is used. Index is the entity level.</value>
        public List<EntityRubbleType>  EntityRubbleTypes { internal get; set; }
        /// <summary>
        /// Set while loading; the entity type this rubble description belongs to, and its
        /// dictionary key.
        /// </summary>
        public EntityType Type { get; internal set; }
    }
}
