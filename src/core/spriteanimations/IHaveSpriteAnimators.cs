/*
 * Fills a caller's list with animator parts and returns a bool.
 */
using jalnemex.strategy.entity.wall;

using System.Collections.Generic;

namespace core.spriteanimations
{
    public interface IHaveSpriteAnimators
    {
        bool GetSpriteAnimators(List<AnimatorPart> buffer);
    }
}
