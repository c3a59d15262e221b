/*
 * Declares a signal that carries the ID of an entity whose boost has just started.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.boost
{
    public class EntityBoostedSignal : Signal<int> { }
}
