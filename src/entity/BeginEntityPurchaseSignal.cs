/*
 * Signal that carries the EntityType the player wants to buy.
 */
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.entity
{
	public class BeginEntityPurchaseSignal : strange.extensions.signal.impl.Signal<EntityType>
	{
	}
}
