using jalnemex.strategy.http;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
	/// <summary> Player data synchronisation, called via the command: "HttpUpdatePlayerCommand" </summary>
	public class HttpUpdatePlayer : HttpRequestSignal
	{
	}
}
