/*
 * A parameterless signal, bound as a singleton in the battle context.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.site
{
    #region SiteStartedSignal
    public class SiteStartedSignal : Signal
    {
    }
    #endregion
}
