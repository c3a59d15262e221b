/*
 * Parameterless strange signal type; it carries no data with the event.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.missions
{
	public class NewDailyGeneratedSignal : Signal
	{

	}
}
