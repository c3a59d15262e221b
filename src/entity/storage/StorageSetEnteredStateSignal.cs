/*
 * Signal carrying a currency and the combined state its storages just entered.
 */
using strange.extensions.signal.impl;
using jalnemex.strategy.currency;


namespace jalnemex.strategy.entity.storage {
	public class StorageSetEnteredStateSignal : Signal<CurrencyType, StorageStateType> {
	
	}
}
