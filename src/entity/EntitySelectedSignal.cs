/*
 * Dispatched with an entity ID once SelectEntity has stored it as selected.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity
{
    public class EntitySelectedSignal : Signal<int>
    {
    }
}
