using UnityEngine;
using jalnemex.strategy.http;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
	/// <summary> Remove email login credentials from server </summary>
	public class HttpLogout : HttpRequestSignal
	{
	}
}
