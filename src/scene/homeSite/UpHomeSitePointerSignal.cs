/*
 * Signal that carries a PointerEventData to home-site pointer-up listeners.
 */
using UnityEngine.EventSystems;

namespace jalnemex.strategy.scene.homesite
{
    public class UpHomeSitePointerSignal : strange.extensions.signal.impl.Signal<PointerEventData>
    {
    }
}
