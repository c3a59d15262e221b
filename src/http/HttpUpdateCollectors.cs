using jalnemex.strategy.http;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
	/// <summary> CHange collectors production to server </summary>
	public class HttpUpdateCollectors : Signal
	{
	}
}
