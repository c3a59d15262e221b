using strange.extensions.signal.impl;

namespace jalnemex.strategy.sound {
    /// <summary>
    /// Parameterless signal; dispatching it passes nothing to listeners.
    /// </summary>
    public class TuneDownAmbienceSignal : Signal {}
}
