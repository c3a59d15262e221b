/*
 * Signal carrying an int, dispatched as EntityAddHintSignal.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.homesite
{
	public class EntityAddHintSignal : Signal<int>
	{
	}
}
