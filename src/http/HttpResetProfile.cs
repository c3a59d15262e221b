using jalnemex.strategy.http;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
	/// <summary> Resets player profile </summary>
	public class HttpResetProfile : HttpRequestSignal
	{
	}
}
