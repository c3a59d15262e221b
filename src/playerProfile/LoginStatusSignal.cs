/*
 * Declares a signal that carries a single Boolean login status value.
 */
using System;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.playerProfile
{
	public class LoginStatusSignal : Signal<Boolean>
	{
	}
}
