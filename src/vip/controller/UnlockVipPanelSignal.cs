using strange.extensions.signal.impl;

namespace jalnemex.strategy.vip.controller
{
	/// <summary>
	/// Dispatched when the VIP panel on the home screen may have become unlocked.
	/// </summary>
	public class UnlockVipPanelSignal : Signal { }
}
