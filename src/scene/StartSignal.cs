/*
 * A parameterless signal; the test context runs TestStartCommand and then
 * FinishContextLoadingCommand when it is dispatched.
 */
namespace jalnemex.strategy.scene
{
    public class StartSignal : strange.extensions.signal.impl.Signal
    {
    }
}
