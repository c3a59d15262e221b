/*
 * StrangeIoC signal type; dispatching it hands one Contract to every listener.
 */
using jalnemex.strategy.contracts.model;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.contracts.controllers
{
    public class ContractCollectSignal : Signal<Contract> { }
}
