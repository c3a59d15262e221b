/*
 * Signal whose payload is a list of Contract objects from the contracts model namespace.
 */
using System.Collections.Generic;
using jalnemex.strategy.contracts.model;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class FinishArmyTroopsPuchaseConfirmedSignal : Signal<List<Contract>>
    {
   
    }
}
