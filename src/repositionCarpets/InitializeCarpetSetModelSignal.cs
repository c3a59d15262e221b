/*
 * Parameterless signal that starts the carpet set model initialization.
 */
using strange.extensions.signal.impl;
namespace jalnemex.strategy.repositionCarpets
{
	public class InitializeCarpetSetModelSignal : Signal {}
}
