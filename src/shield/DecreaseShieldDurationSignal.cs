/*
 * Signal type with no payload that triggers the shield time penalty.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
	public class DecreaseShieldDurationSignal : Signal
	{
	}
}
