/*
 * Signal whose listeners receive one int when it is dispatched.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class EntityConstructionPuchaseConfirmedSignal : Signal<int>
    {
    }
}
