/*
 * Signal without a payload; listeners receive only the fact that it was dispatched.
 */
namespace jalnemex.strategy.army
{
    using strange.extensions.signal.impl;

    public class TroopDeployedInRestrictedAreaSignal : Signal { }
}
