/*
 * Signal with no payload, dispatched as HomeSiteStartedSignal.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.homesite
{
	public class HomeSiteStartedSignal : Signal
	{
	}
}
