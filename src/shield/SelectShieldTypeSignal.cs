/*
 * Signal type carrying the ShieldType to select.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
	public class SelectShieldTypeSignal : Signal<ShieldType>
	{
	}
}
