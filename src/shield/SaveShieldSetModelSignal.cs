/*
 * Signal type with no payload that triggers saving shield state.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
    public class SaveShieldSetModelSignal : Signal
    {
    }
}
