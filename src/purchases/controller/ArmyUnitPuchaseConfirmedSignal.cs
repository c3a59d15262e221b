/*
 * Signal carrying the list of entity IDs whose army unit purchase was confirmed.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class ArmyUnitPuchaseConfirmedSignal : Signal<List<int>>
    {
    }
}
