using jalnemex.strategy.http;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
	/// <summary> Current player homesite Layout </summary>
	public class HttpUpdateDefaultLayout : Signal
	{
	}
}
