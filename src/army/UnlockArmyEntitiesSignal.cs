/*
 * Signal that hands one int to each of its listeners.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.army
{
    public class UnlockArmyEntitiesSignal : Signal<int> { }
}
