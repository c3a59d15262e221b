/*
 * Signal with a single int payload for an instant upgrade purchase.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class EntityInstantUpgradePuchaseConfirmedSignal : Signal<int>
    {
    }
}
