using jalnemex.strategy.contracts.model;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.contracts.controllers
{
    /// <summary>
    /// Raised with the Contract when its timer has run out or it was sped up.
    /// </summary>
    public class ContractFinishedSignal : Signal<Contract> { }
}
