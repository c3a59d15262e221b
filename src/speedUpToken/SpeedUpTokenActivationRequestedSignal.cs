/*
 * Signal carrying the token type to activate and the target type.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.speedUpToken
{
	public class SpeedUpTokenActivationRequestedSignal : Signal<SpeedUpTokenType, SpeedUpTargetType>
	{
	}
}
