using System.Collections.Generic;
using strange.extensions.signal.impl;
using UnityEngine;


namespace jalnemex.strategy.entity
{
    /// <summary>
    /// Entity views repositioned signal.
    /// </summary>
    public class EntityViewsRepositionedSignal : Signal<List<int>, List<Vector2>, bool>
	{ }
}
