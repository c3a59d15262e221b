/*
 * Parameterless signal that UpdateProjectilesCommand dispatches at the end of every Execute.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.projectile
{
    public class ProjectilesUpdatedSignal : Signal
    {
        
    }
}
