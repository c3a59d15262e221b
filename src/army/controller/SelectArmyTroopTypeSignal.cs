/*
 * Signal carrying an EntityType to its listeners when dispatched.
 */
namespace jalnemex.strategy.army.controller
{
    using strange.extensions.signal.impl;
    using strategy.entity;

    public class SelectArmyTroopTypeSignal : Signal<EntityType>
    {
    }
}
