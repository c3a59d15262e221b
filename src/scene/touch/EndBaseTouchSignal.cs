/*
 * Signal whose listeners receive a Camera, a Touch and an int.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.touch
{
    public class EndBaseTouchSignal : Signal<Camera, Touch, int>
    {
    }
}
