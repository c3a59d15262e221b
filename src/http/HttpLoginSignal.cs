using jalnemex.strategy.http;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
	/// <summary> The server will create and remember unique profile for
	/// each device ID, therefore switching to a new device will require the
	/// previous profile to be loaded. </summary>
	public class HttpLoginSignal : HttpRequestSignal
	{
	}
}
