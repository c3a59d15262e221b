/*
 * Signal carrying one int; UnitSpawnCommand dispatches it with the spawned unit's ID.
 */
namespace jalnemex.strategy.army.controller
{
    using strange.extensions.signal.impl;

    public class UnitSpawnedSignal : Signal<int>
    {
    }
}
