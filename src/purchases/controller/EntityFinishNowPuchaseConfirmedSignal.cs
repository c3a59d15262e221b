/*
 * Signal with a single int payload for a finish-now purchase.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class EntityFinishNowPuchaseConfirmedSignal : Signal<int>
    {
    }
}
