/*
 * Signal with one int argument, which commands bound to it can inject.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.army.controller
{
    public class CreateArmyUnitSignal : Signal<int>
    {
    }
}
