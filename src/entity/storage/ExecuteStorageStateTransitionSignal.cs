/*
 * Signal carrying an entity ID, a currency and a storage command;
 * DivideCurrencyBetweenStoragesCommand dispatches it for each storage.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using jalnemex.strategy.currency;

namespace jalnemex.strategy.entity.storage {
	public class ExecuteStorageStateTransitionSignal : Signal<int,CurrencyType,StorageCommandType> {
	
	}
}
