/*
 * A signal that carries no arguments to its listeners.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.obstacle
{
    public class UpdateObstaclesSignal : Signal
    {
    }
}
