using strange.extensions.signal.impl;
using UnityEngine;


namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Change coordinates of existing selected entity views signal.
    /// </summary>
    public class RepositionSelectedEntityViewsSignal : Signal<Vector3>
    { }
}
