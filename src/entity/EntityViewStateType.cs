/*
 * States of an entity view; Initialized has no matching EntityViewCommandType value.
 */
namespace jalnemex.strategy.entity
{
	public enum EntityViewStateType
	{
		None,
		Idle,
		Selected,
		Dragging,
		Initialized,
		Removed		
	}	
}
