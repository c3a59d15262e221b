/*
 * Signal carrying an entity ID, dispatched after that entity's view is upgraded.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.homesite
{
	public class EntitySetViewEntityUpgradedSignal : Signal<int>
	{
	}
}
