using strange.extensions.signal.impl;

namespace jalnemex.strategy.vip.controller
{
	/// <summary>
	/// Asks for one owned points pack of this type to be used.
	/// </summary>
	public class ActivateVipPointsTypeSignal : Signal<VipPointType> { }
}
