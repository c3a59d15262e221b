/*
 * Parameterless signal, attached to the ruby purchase made by RequestDailyResetPurchaseCommand.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.missions
{
	public class RequestDailyResetSignal : Signal
	{
		
	}
}
