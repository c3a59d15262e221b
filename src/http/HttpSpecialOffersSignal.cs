using jalnemex.strategy.http;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
	/// <summary> Used to check Special Offers </summary>
	public class HttpSpecialOffersSignal : HttpRequestSignal
	{
	}
}
