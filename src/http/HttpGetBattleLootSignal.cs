using jalnemex.core.ui;
using jalnemex.core.signal.base_;
using jalnemex.core.message;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.pvp;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
	/// <summary>
	/// Its payload is the battle ID passed to HttpGetBattleLootCommand.
	/// </summary>
	public class HttpGetBattleLootSignal : Signal<string>
	{

	}
}
