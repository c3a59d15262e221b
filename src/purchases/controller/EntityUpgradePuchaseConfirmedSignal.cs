/*
 * Signal with a single int payload for an upgrade purchase.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class EntityUpgradePuchaseConfirmedSignal : Signal<int>
    {
    }
}
