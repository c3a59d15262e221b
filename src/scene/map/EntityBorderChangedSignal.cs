/*
 * Parameterless signal that CalculateEntityMaskBorderCommand dispatches after it has rewritten the
 * border mask.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.map
{
	public class EntityBorderChangedSignal : Signal
	{}
}
