/*
 * Strange signal with no payload and no members.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
	public class HttpGetDefencesSignal : Signal
	{

	}
}
