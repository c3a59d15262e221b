/*
 * Signal carrying an entity ID, dispatched after that entity's view is added.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class EntitySetViewEntityAddedSignal : Signal<int> { }
}
