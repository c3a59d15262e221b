/*
 * Parameterless StrangeIoC signal type with no members of its own.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.boost
{
    public class SaveEntityBoostSetModelSignal : Signal { }
}
