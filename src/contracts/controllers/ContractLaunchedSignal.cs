using jalnemex.strategy.contracts.model;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.contracts.controllers
{
    /// <summary>
    /// Raised with the Contract after its timer has started.
    /// </summary>
    public class ContractLaunchedSignal : Signal<Contract> { }
}
