/*
 * Relays EventSystem pointer input on a RectTransform to C# events. Press, release, drag and
 * scroll each raise their own event with Unity's PointerEventData, and nothing fires when an event
 * has no subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace jalnemex.strategy.scene.userInterface
{
    [RequireComponent(typeof(RectTransform))]
    public class MouseHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IScrollHandler, IDragHandler
    {
        public event Action<PointerEventData> DownedPointer;
        public event Action<PointerEventData> UppedPointer;
        public event Action<PointerEventData> DraggedPointer;
        public event Action<PointerEventData> ScrolledWheel;

        /// <summary>
        /// Besides forwarding presses, handling pointer-down lets Unity's EventSystem deliver the
        /// matching pointer-up to this object.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            DownedPointer?.Invoke(eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            UppedPointer?.Invoke(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            DraggedPointer?.Invoke(eventData);
        }

        public void OnScroll(PointerEventData eventData)
        {
            ScrolledWheel?.Invoke(eventData);
        }
    }
}
