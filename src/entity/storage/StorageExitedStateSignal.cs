/*
 * Signal carrying an entity ID and the storage state it just left; sent before the matching
 * entered signal.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.storage {
	public class StorageExitedStateSignal : Signal<int, StorageStateType> {
	
	}
}
