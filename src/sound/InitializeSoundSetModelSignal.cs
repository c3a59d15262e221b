using strange.extensions.signal.impl;

namespace jalnemex.strategy.sound {
    /// <summary>
    /// Parameterless signal; its dispatch passes no data to listeners.
    /// </summary>
    public class InitializeSoundSetModelSignal : Signal {}
}
