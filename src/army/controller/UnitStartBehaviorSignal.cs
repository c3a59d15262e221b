/*
 * Dispatched by UnitStartBehaviorCommand with the unit's ID once its start position is set.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.army.controller
{
    public class UnitStartBehaviorSignal : Signal<int>
    {
    }
}
