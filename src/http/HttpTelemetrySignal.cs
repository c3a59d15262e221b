using jalnemex.strategy.http;
using jalnemex.strategy.telemetry;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
	/// <summary> Telemetry records </summary>
	public class HttpTelemetrySignal : Signal
	{
	}
}
