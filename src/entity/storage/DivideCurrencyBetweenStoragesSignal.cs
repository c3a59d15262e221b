/*
 * Signal carrying the currency whose total should be spread across its storages.
 */
using strange.extensions.signal.impl;
using jalnemex.strategy.currency;


namespace jalnemex.strategy.entity.storage {
	public class DivideCurrencyBetweenStoragesSignal : Signal<CurrencyType> {
	
	}
}
