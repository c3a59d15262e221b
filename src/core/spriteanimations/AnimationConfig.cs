using System.Collections.Generic;

namespace core.spriteanimations
{
    /// <summary>
    /// The sprite sheet layouts: which sheet (SubPath) holds each animation type. Filled from
    /// data/entity/animations/AnimationConfig by SpriteAnimiations.
    /// </summary>
    public class AnimationConfig
    {
        public List<SpriteSheetLayout> Layouts = new List<SpriteSheetLayout>();
    }
}
