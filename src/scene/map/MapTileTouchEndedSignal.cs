/*
 * Carries the column and row of the map tile where a touch ended.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.map
{
	public class MapTileTouchEndedSignal : Signal<Vector2>
	{}
}
