/*
 * Empty base signal shared by several HTTP request signals; it carries no payload.
 */
using jalnemex.strategy.http;
using LitJson;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.http
{
	public class HttpRequestSignal : Signal
	{
	}
}
