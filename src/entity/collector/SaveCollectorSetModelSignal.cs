/*
 * Parameterless signal asking for the collector set to be saved; it is dispatched after an
 * offload.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.collector
{
    public class SaveCollectorSetModelSignal : Signal { }
}
