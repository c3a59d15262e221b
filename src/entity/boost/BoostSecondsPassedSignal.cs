/*
 * Declares BoostSecondsPassedSignal, a signal that carries no data.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.boost
{
    public class BoostSecondsPassedSignal : Signal { }
}
