/*
 * Signal type carrying the Attack to evaluate for an award.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
    public class ApplyShieldToDefenderSignal : Signal<Attack>
    {
    }
}
