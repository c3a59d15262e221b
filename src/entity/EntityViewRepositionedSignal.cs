using strange.extensions.signal.impl;
using UnityEngine;


namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Entity view repositioned signal.
    /// </summary>
    public class EntityViewRepositionedSignal : Signal<int, Vector2, bool>
	{ }
}
