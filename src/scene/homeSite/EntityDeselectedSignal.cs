/*
 * Signal carrying the ID of an entity that was deselected.
 */
namespace jalnemex.strategy.scene.homesite
{
	public class EntityDeselectedSignal : strange.extensions.signal.impl.Signal<int>
	{
	}
}
