/*
 * Declares a signal that carries no data; listeners receive no arguments when it is dispatched.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{
	public class HttpGetContracts : Signal{}
}
