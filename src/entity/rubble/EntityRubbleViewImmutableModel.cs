using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.entity.rubble
{
    /// <summary>
    /// Represents the sprites of a rubble type in the game.
    /// </summary>
    public class EntityRubbleViewImmutableModel
    {

        /// <summary>
        /// Set while loading, after the sprite lists are filled.
        /// </summary>
        public EntityRubbleType Type { get; internal set; }
        /// <value>For a given rubble type, which sprites are used to load opaque rubble sprites using unity addressable. System chooses a random one.</value>
        public List<string> RubbleOpaqueSpritePaths { internal get; set; }


        /// <value>For a given rubble type, which sprites are used to load the alpha rubble sprites using unity addressable.System chooses a random one.</value>
        public List<string> RubbleAlphaSpritePaths { internal get; set; }

    }
}
