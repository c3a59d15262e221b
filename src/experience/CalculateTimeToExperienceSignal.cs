using strange.extensions.signal.impl;

namespace jalnemex.strategy.experience
{
    /// <summary>
    /// Carries an upgrade time in seconds, to be turned into experience.
    /// </summary>
    public class CalculateTimeToExperienceSignal : Signal<float>
    {
    }
}
