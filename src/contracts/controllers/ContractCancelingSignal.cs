/*
 * StrangeIoC signal type that dispatches a single Contract argument to listeners.
 */
using jalnemex.strategy.contracts.model;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.contracts.controllers
{
    public class ContractCancelingSignal : Signal<Contract> { }
}
