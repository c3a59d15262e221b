/*
 * Polls Unity touch input every frame and raises Pinched with the whole touch array whenever two
 * or more touches are down; OnPinched can also be called directly to raise the event.
 */
using System;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class PinchHandler : MonoBehaviour
    {
        public event Action<Touch[]> Pinched;

        void Update()
        {
            if (Input.touchCount > 1)
            {
                OnPinched(Input.touches);
            }
        }

        public void OnPinched( Touch[] touches)
        {
            Pinched?. Invoke(touches);            
        }
    }
}
