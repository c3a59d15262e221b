/*
 * Describes something priced at Price units of CurrencyType, along with a signal and an argument
 * array for it.
 */
using strange.extensions.signal.impl;
using jalnemex.strategy.currency;

public interface IPurchasable
{
    CurrencyType CurrencyType { get; }
    int Price { get; }
    object[] CallbackArgumets { get; }
    ISignal Callback { get; }
}
