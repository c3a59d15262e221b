/*
 * StrangeIoC signal that hands one float value to its listeners.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class DestroyedBuildingPercentageChangedSignal : Signal<float>
    {
    }
}
