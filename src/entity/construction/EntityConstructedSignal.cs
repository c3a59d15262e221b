/*
 * Strange signal with one int payload; StartEntityConstructionCommand and ConstructEntityCommand
 * dispatch it with an entity ID.
 */
#region

using strange.extensions.signal.impl;

#endregion

namespace jalnemex.strategy.entity.construction
{
    public class EntityConstructedSignal : Signal<int>
    {
    }
}
