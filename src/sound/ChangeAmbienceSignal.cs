using strange.extensions.signal.impl;

namespace jalnemex.strategy.sound {
    /// <summary>
    /// Parameterless signal: listeners receive no arguments when it is dispatched.
    /// </summary>
    public class ChangeAmbienceSignal : Signal {}
}
