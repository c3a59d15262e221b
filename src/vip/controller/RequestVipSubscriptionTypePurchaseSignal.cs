using strange.extensions.signal.impl;

namespace jalnemex.strategy.vip.controller
{
	/// <summary>
	/// Asks for a VIP subscription of this type to be bought.
	/// </summary>
	public class RequestVipSubscriptionTypePurchaseSignal : Signal<VipSubscriptionType> { }
}
