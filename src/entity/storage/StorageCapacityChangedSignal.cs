/*
 * Signal carrying a currency and its new combined storage capacity, dispatched only when that
 * total changed.
 */
using strange.extensions.signal.impl;
using jalnemex.strategy.currency;


namespace jalnemex.strategy.entity.storage {
	public class StorageCapacityChangedSignal : Signal<CurrencyType,int> {
	
	}
}
