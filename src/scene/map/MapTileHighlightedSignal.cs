/*
 * Signal carrying a map tile position and a highlight colour.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.map
{
	public class MapTileHighlightedSignal : Signal<Vector2, Color>
	{}
}
