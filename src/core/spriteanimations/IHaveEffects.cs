/*
 * Lets callers list named animation effects, fetch one by name, turn one on or off, and fire a
 * shoot event by name.
 */
using jalnemex.strategy.entity.wall;
using System.Collections.Generic;

namespace core.spriteanimations
{

    public interface IHaveEffects
    {
        bool GetEffects(IList<AnimationEffect> buffer);

        bool GetEffectByName(string name, out AnimationEffect buffer);

        bool SetEffectActive(string effect, bool state);

        bool ShootEvent(string name);
    }
}
