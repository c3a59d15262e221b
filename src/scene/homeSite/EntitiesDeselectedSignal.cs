/*
 * Signal carrying the list of entity IDs that were deselected.
 */
using jalnemex.strategy.entity;
using System.Collections.Generic;

namespace jalnemex.strategy.scene.homesite
{
	public class EntitiesDeselectedSignal : strange.extensions.signal.impl.Signal<List<int>>
	{
	}
}
