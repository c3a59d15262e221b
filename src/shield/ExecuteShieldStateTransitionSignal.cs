/*
 * Signal type carrying the ShieldCommandType transition to run.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
    public class ExecuteShieldStateTransitionSignal : Signal<ShieldCommandType>
    {
    }
}
