/*
 * Signal carrying the PointerEventData of a pointer press on the home site.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.homesite
{
	public class DownHomeSitePointerSignal : strange.extensions.signal.impl.Signal<PointerEventData>
	{
	}
}
