/*
 * Parameterless strange signal; its listeners receive no arguments.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.loading
{
	public class ResetIdlingSignal : Signal {}
}
