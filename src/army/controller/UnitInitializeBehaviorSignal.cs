/*
 * Signal carrying one int to its listeners when dispatched.
 */
namespace jalnemex.strategy.army.controller
{
    using strange.extensions.signal.impl;

    public class UnitInitializeBehaviorSignal : Signal<int>
    {
    }
}
