/*
 * A parameterless signal. The single-entity drag dispatches it when coordinates change while
 * EntityIsBeingMoved is still false.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity
{
    public class EntityViewMovedSignal : Signal
	{
	    public EntityViewMovedSignal()
	    {
	    }
	}
}
