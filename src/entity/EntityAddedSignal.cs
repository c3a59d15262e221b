/*
 * Declares a signal carrying an integer ID and an EntityType.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity
{
    public class EntityAddedSignal : Signal<int, EntityType>
    {
    }
}
