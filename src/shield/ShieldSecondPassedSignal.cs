/*
 * Signal type with no payload for a one-second shield tick.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
	public class ShieldSecondPassedSignal : Signal
	{
	}
}
