/*
 * Carries the column and row of the map tile where a touch began.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.map
{
	public class MapTileTouchBegunSignal : Signal<Vector2>
	{}
}
