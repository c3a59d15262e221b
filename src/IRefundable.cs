/*
 * Pairs a currency type with an amount to refund.
 */
using strange.extensions.signal.impl;
using jalnemex.strategy.currency;

public interface IRefundable
{
    CurrencyType CurrencyType { get; }

    int Amount { get; }
}
