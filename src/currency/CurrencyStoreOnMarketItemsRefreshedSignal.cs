/*
 * Signal with no payload, dispatched after fetched store prices are copied into the models.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.currency
{
    public class CurrencyStoreOnMarketItemsRefreshedSignal : Signal
    {
    }
}
