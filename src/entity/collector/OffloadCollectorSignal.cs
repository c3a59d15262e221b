/*
 * Strange signal with one int payload, which is handed to listeners and commands bound to it.
 */
#region

using strange.extensions.signal.impl;

#endregion

namespace jalnemex.strategy.entity.collector
{
    public class OffloadCollectorSignal : Signal<int>
    {
    }
}
