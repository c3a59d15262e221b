/*
 * Signal carrying an entity ID and the storage state it just entered; sent right after the
 * matching exited signal.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.storage {
	public class StorageEnteredStateSignal : Signal<int, StorageStateType> {
	
	}
}
