/*
 * Parameterless Strange signal; the inventory mediator rebuilds its list when it fires.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.playerStash
{
    public class UpdateStashInventorySignal : Signal
    {
        
    }
}
