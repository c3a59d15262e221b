using jalnemex.strategy.playerProfile;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
	/// <summary> Login to a profile using email </summary>
	public class HttpLoginEmail : HttpRequestSignal
	{
	}
}
