/*
 * Parameterless signal the speed-up commands dispatch to ask for an inventory save.
 */
namespace jalnemex.strategy.speedUpToken
{
    public class SaveSpeedUpTokenInventorySignal : strange.extensions.signal.impl.Signal
    {
    }
}
