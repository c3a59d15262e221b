/*
 * Parameterless signal requesting a storage save; capacity updates dispatch it once after any
 * total changes.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.storage {
	public class SaveStorageSetModelSignal : Signal {
	
	}
}
