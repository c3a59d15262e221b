using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Asks the battle camera to shake, as when a building falls or a mine explodes.
    /// </summary>
    public class ShakeCameraSignal : Signal
    {
    }
}
