using strange.extensions.signal.impl;

namespace jalnemex.strategy.sound {
    /// <summary>
    /// Carries a single UI sound type value to its listeners.
    /// </summary>
    public class PlaySoundTypeSignal : Signal<UISoundType> {}
}
