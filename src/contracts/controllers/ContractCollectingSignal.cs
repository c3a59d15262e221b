/*
 * StrangeIoC signal type that delivers a single Contract to its listeners.
 */
using jalnemex.strategy.contracts.model;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.contracts.controllers
{
    public class ContractCollectingSignal : Signal<Contract> { }
}
