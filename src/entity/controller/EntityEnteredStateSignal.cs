/*
 * Strange signal type whose listeners receive an int and an EntityStateType per dispatch.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.controller
{
    public class EntityEnteredStateSignal : Signal<int, EntityStateType>
    {
    }
}
