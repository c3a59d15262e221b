/*
 * Parameterless Strange signal that StashController dispatches when the stash popup should appear.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.playerStash
{
    public class ShowStashPopupSignal : Signal
    {
        
    }
}
