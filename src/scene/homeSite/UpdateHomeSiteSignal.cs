/*
 * Parameterless signal that UpdateHomeSiteCommand dispatches to home-site update listeners.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.homesite
{
    public class UpdateHomeSiteSignal : Signal
    {
        
    }
}
