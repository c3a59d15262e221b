using jalnemex.strategy.http;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
	/// <summary> Update email login credentials on server </summary>
	public class HttpUpdateAccount : HttpRequestSignal
	{
	}
}
