/*
 * Signal carrying the type of a token that was added.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.speedUpToken
{
	public class SpeedUpTokenAddedSignal : Signal<SpeedUpTokenType>
	{
	}
}
