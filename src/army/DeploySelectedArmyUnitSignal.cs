/*
 * Signal carrying one Coordinate, the tile chosen for deploying the selected unit.
 */
using jalnemex.strategy.core;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.army
{
    public class DeploySelectedArmyUnitSignal : Signal<Coordinate>
    {
    }
}
