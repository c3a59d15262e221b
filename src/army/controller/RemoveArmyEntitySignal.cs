/*
 * Signal carrying one int to its listeners when dispatched.
 */
namespace jalnemex.strategy.army.controller
{
    using strange.extensions.signal.impl;

    public class RemoveArmyEntitySignal : Signal<int>
    {
    }
}
