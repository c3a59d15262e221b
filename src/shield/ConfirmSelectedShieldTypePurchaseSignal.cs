/*
 * Signal type with no payload that confirms buying the selected shield type.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.shield
{
	public class ConfirmSelectedShieldTypePurchaseSignal : Signal
	{
	}
}
