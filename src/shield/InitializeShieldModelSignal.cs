/*
 * Signal type with no payload that starts shield model initialization.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
	public class InitializeShieldModelSignal : Signal
	{
	}
}
