/*
 * Signal carrying one entity ID and the coordinates it was moved to.
 */
using jalnemex.strategy.entity;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class EntityRepositionAppliedSignal : strange.extensions.signal.impl.Signal<int, Vector2>
	{
	}
}
