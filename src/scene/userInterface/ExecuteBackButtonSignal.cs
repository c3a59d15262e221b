/*
 * Parameterless signal; dispatching it only notifies its listeners.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class ExecuteBackButtonSignal : Signal
    {
        
    }
}
