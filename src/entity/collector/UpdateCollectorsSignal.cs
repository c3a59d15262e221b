/*
 * Parameterless signal that triggers a refresh pass over all collectors.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.collector
{
    public class UpdateCollectorsSignal : Signal { }
}
