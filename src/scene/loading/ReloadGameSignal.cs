/*
 * Parameterless strange signal; dispatching it passes no data to its listeners.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.loading
{
	public class ReloadGameSignal : Signal {}
}
