/*
 * Carries an entity ID and a currency type to start a collect-all for that currency.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.collector
{
    public class OffloadCollectorsSignal : Signal<int, CurrencyType> { }
}
