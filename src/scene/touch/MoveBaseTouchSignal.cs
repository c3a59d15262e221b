/*
 * Signal whose listeners receive a Camera and a Touch.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.touch
{
    public class MoveBaseTouchSignal : Signal<Camera, Touch>
    {
    }
}
