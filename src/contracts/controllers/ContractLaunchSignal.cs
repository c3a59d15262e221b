using jalnemex.strategy.contracts.model;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.contracts.controllers
{
    /// <summary>
    /// Raised with the Contract to request that its timer be started.
    /// </summary>
    public class ContractLaunchSignal : Signal<Contract> { }
}
