using strange.extensions.signal.impl;

namespace jalnemex.strategy.sound {
    /// <summary>
    /// Carries a sound description, its behaviour type and a float value to listeners.
    /// </summary>
    public class ExecuteRequestedSoundSignal : Signal<SoundImmutableModelBase, SoundBehaviourType, float> {}
}
