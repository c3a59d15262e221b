/*
 * A parameterless signal; in the battle context it runs the per-frame projectile and behavior
 * chain.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.site
{
    public class FramePassedSignal : Signal
    {
    }
}
