using jalnemex.strategy.contracts.model;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.contracts.controllers
{
    /// <summary>
    /// Raised with the Contract after its state or times have changed.
    /// </summary>
    public class ContractUpdatedSignal : Signal<Contract> { }
}
