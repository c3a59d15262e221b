/*
 * A parameterless signal; in the battle context each dispatch runs CheckIdleCommand.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.site
{
    #region SecondPassedSignal
    public class SecondPassedSignal : Signal
    {
    }
    #endregion
}
