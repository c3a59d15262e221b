using jalnemex.strategy.entity.animal;
using jalnemex.strategy.entity.home_base;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.userInterface.popup;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace jalnemex.strategy.scene.homesite
{
    /// <summary>
    /// Carries the pointer data of a drag over the home site.
    /// </summary>
    public class DragHomeSitePointerSignal : Signal<PointerEventData>
    {
    }
}
