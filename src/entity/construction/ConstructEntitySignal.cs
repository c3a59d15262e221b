/*
 * Strange signal with one int payload, which is handed to whatever is bound to it.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.construction
{
    public class ConstructEntitySignal : Signal<int>
    {
    }
}
