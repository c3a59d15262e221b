/*
 * Dispatched by UnloadAllUnitsCommand once for each unit ID.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.army.controller
{
    public class UnitUnloadSignal : Signal<int>
    {
    }
}
