using strange.extensions.signal.impl;

namespace jalnemex.strategy.vip.controller
{
	/// <summary>
	/// Asks for a VIP points pack of this type to be bought.
	/// </summary>
	public class RequestVipPointsTypePurchaseSignal : Signal<VipPointType> { }
}
