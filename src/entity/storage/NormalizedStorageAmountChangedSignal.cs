/*
 * Signal carrying a storage's entity ID, currency and stored amount as a fraction of its capacity.
 */
using strange.extensions.signal.impl;
using jalnemex.strategy.currency;


namespace jalnemex.strategy.entity.storage {
	public class NormalizedStorageAmountChangedSignal : Signal<int, CurrencyType, float> {
	
	}
}
