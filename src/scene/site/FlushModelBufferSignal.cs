/*
 * A signal carrying one IDoubleBuffer, such as the entity or storage set model.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.site
{
    #region FlushModelBufferSignal
    public class FlushModelBufferSignal : Signal<IDoubleBuffer>
    {

    }
    #endregion
}
