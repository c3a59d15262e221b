using strange.extensions.signal.impl;
using UnityEngine;


namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Change coordinates of existing selected entity view signal.
    /// </summary>
    public class RepositionSelectedEntityViewSignal : Signal<Vector3>
    { }
}
