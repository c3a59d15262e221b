using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Carries the ID of the entity whose menu is to be refreshed.
    /// </summary>
    public class RefreshEntityMenuSignal : Signal<int>
    {
    }
}
