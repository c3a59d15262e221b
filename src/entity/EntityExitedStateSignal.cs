/*
 * Strange signal type whose listeners receive an int and an EntityStateType per dispatch.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity
{
    public class EntityExitedStateSignal : Signal<int, EntityStateType>
    {
        public EntityExitedStateSignal()
        {
        }
    }
}
