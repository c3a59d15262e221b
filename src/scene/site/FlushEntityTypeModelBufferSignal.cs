/*
 * A signal carrying one EntityType, the payload type FlushEntityTypeModelBufferCommand injects.
 */
using jalnemex.strategy.entity;

using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.site
{
    #region FlushEntityTypeModelBufferSignal
    public class FlushEntityTypeModelBufferSignal : Signal<EntityType>
    {
    }
    #endregion
}
