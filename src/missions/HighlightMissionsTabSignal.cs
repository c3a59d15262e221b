/*
 * Signal type with no arguments; its listeners receive nothing when it is dispatched.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.missions {
	public class HighlightMissionsTabSignal : Signal { }
}
