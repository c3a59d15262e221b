/*
 * Signal type with no payload that requests removal of the active shield.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
	public class RemoveActiveShieldSignal : Signal
	{
	}
}
