/*
 * Signal carrying a GameEntity; declared in army.controller, outside the jalnemex namespaces.
 */
namespace army.controller
{
    using jalnemex.strategy.core;
    using strange.extensions.signal.impl;

    public class UnitDetonatedSignal : Signal<GameEntity>
    {
    }
}
