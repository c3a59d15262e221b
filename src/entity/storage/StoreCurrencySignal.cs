/*
 * Signal carrying an amount and a currency, the same types StoreCurrencyCommand injects as Amount
 * and CurrencyType.
 */
using strange.extensions.signal.impl;
using jalnemex.strategy.currency;


namespace jalnemex.strategy.entity.storage {
	public class StoreCurrencySignal : Signal<int, CurrencyType> {
	
	}
}
