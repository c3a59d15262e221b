/*
 * Strange signal with no payload, declared with an empty constructor.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
	public class HttpBuyShieldSignal : Signal
	{

		public HttpBuyShieldSignal()
		{
		}
	}
}
