/*
 * Signal carrying one int to its listeners when dispatched.
 */
namespace jalnemex.strategy.army.controller
{
    using strategy.entity.health;
    using ai;
    using strange.extensions.signal.impl;

    public class UnitLoadSignal : Signal<int>
    {
    }
}
