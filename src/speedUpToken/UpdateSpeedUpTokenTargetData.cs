/*
 * Parameterless signal that makes the controller recompose the target description.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.speedUpToken
{
	public class UpdateSpeedUpTokenTargetData : Signal
	{
	}
}
