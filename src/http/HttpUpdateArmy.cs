using jalnemex.strategy.http;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
	/// <summary> CHange army for player </summary>
	public class HttpUpdateArmy : Signal
	{
	}
}
