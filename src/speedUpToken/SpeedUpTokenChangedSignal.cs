/*
 * Signal carrying a token type; the troop command raises it after spending a paid token.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.speedUpToken
{
	public class SpeedUpTokenChangedSignal : Signal<SpeedUpTokenType>
	{}
}
