/*
 * Parameterless Strange signal in the homesite namespace that carries no data.
 */
using jalnemex.strategy.scene;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.homesite
{
	public class LoadHomeSiteSignal : Signal
	{
	}
}
