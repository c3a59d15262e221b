using UnityEngine;
using jalnemex.strategy.http;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
	/// <summary> Used to retrieve latest data from player profile </summary>
	public class HttpPing : HttpRequestSignal
	{
	}
}
