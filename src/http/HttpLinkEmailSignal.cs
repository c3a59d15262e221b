/*
 * Subclass of HttpRequestSignal that adds no members.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
	public class HttpLinkEmailSignal : HttpRequestSignal
	{
	}
}
