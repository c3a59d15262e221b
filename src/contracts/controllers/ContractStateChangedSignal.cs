using strange.extensions.signal.impl;


namespace jalnemex.strategy.contracts.controllers
{
    /// <summary>
    /// Raised after any contract was created or changed state.
    /// </summary>
    public class ContractStateChangedSignal : Signal { }
}
