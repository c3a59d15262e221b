using jalnemex.strategy.http;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
	/// <summary> CHange contracts for player </summary>
	public class HttpUpdateContracts : Signal
	{
	}
}
