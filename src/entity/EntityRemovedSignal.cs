/*
 * Carries an entity ID once RemoveEntity has dropped that entity from the model.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity
{
    public class EntityRemovedSignal : Signal<int>
    {
        public EntityRemovedSignal()
        {
        }
    }
}
