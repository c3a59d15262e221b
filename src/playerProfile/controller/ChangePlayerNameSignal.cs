/*
 * Declares a signal that carries a player name string.
 */
using System;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.playerProfile.controller
{
	public class ChangePlayerNameSignal : Signal<String>{}
}
