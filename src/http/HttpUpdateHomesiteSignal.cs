using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
	/// <summary> Current player homesite Layout </summary>
	public class HttpUpdateHomesiteSignal : Signal
	{
	}
}
