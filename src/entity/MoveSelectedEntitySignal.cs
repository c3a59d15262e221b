using strange.extensions.signal.impl;
using UnityEngine;


namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Change coordinates of selected entity signal.
    /// </summary>
    public class MoveSelectedEntitySignal : Signal<Vector2>
    { }
}
