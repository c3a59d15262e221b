using jalnemex.strategy.http;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
	/// <summary> Register email login credentials with server </summary>
	public class HttpRegister : HttpRequestSignal
	{
	}
}
