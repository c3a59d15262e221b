/*
 * Carries the PointerEventData of a drag over the home site, the same type
 * DragHomeSitePointerCommand injects as EventData.
 */
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.scene.camera;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace jalnemex.strategy.scene.homesite
{
    public class DragHomeSitePointerSignal : Signal<PointerEventData>
    {
    }
}
