/*
 * StrangeIoC signal type whose dispatch passes one Contract to its listeners.
 */
using jalnemex.strategy.contracts.model;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.contracts.controllers
{
    public class ContractCanceledSignal : Signal<Contract> { }
}
