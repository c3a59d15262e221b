using jalnemex.strategy.contracts.model;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.contracts.controllers
{
    /// <summary>
    /// Raised with the Contract after it has been added to the contracts.
    /// </summary>
    public class ContractCreatedSignal : Signal<Contract> { }
}
