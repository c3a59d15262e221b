/*
 * Signal carrying the StashType that was bought.
 */
using jalnemex.strategy.playerStash;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class StashTypePuchaseConfirmedSignal : Signal<StashType>
    {
    }
}
