using strange.extensions.signal.impl;

namespace jalnemex.strategy.vip.controller
{
	/// <summary>
	/// Asks for one owned subscription of this type to be started.
	/// </summary>
	public class ActivateVipSubscriptionTypeSignal : Signal<VipSubscriptionType> { }
}
