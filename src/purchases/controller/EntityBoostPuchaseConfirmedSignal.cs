/*
 * Signal whose payload is a list of int IDs for a boost purchase.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class EntityBoostPuchaseConfirmedSignal : Signal<List<int>>
    {
    }
}
