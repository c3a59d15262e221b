/*
 * Strange signal with no payload and no members.
 */
using jalnemex.core.ui;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.league;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
	public class HttpGetBattlebaseSignal : Signal 
	{
	}
}
