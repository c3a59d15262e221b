/*
 * Parameterless signal for insufficient funds; its subscribers receive no data.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class NotEnoughFundsSignal : Signal
    {
    }
}
