/*
 * Raises Dragged with the first touch on every frame in which that touch has moved. OnDrag can
 * also be called directly to raise it for any touch.
 */
using System;
using UnityEngine;

namespace jalnemex.strategy.scene.site.dialog
{
    public class DragHandler : MonoBehaviour
    {
        public event Action<Touch> Dragged;

        void Update()
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    OnDrag(Input.GetTouch(0));
                }
            }
        }

        public void OnDrag(Touch touch)
        {
            if (Dragged != null)
            {
                Dragged(touch);
            }
        }
    }
}
