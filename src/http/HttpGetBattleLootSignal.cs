/*
 * Strange signal that carries a single string argument and declares nothing else.
 */
using jalnemex.core.ui;
using jalnemex.strategy.scene.homesite;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
	public class HttpGetBattleLootSignal : Signal<string>
	{

	}
}
