/*
 * StrangeIoC signal type carrying exactly one Contract argument per dispatch.
 */
using jalnemex.strategy.contracts.model;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.contracts.controllers
{
    public class ContractCollectedSignal : Signal<Contract> { }
}
