/*
 * Signal with a list of int IDs, the list form of EntityUpgradePuchaseConfirmedSignal.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class EntityUpgradesPuchaseConfirmedSignal : Signal<List<int>>
    {
    }
}
