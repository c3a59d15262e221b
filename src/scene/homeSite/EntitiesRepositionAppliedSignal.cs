/*
 * Signal carrying entity IDs and their new coordinates as lists that are parallel by index.
 */
using jalnemex.strategy.entity;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class EntitiesRepositionAppliedSignal : strange.extensions.signal.impl.Signal<List<int>, List<Vector2>>
	{
	}
}
