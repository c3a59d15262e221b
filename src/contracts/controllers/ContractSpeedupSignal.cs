using jalnemex.strategy.contracts.model;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.contracts.controllers
{
    /// <summary>
    /// Raised with the Contract to request that it be finished now.
    /// </summary>
    public class ContractSpeedupSignal : Signal<Contract> { }
}
