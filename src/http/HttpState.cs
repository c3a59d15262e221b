/*
 * Six connection states, in order from Unloaded at 0 to Disconnected at 5.
 */
namespace jalnemex.strategy.http
{
	public enum HttpState
	{
		Unloaded,
		Loaded,
		Handshaking,
		Connecting,
		Connected,
		Disconnected
	}
}
