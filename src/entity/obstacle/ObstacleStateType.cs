/*
 * Lists the states an obstacle can be in.
 */
namespace jalnemex.strategy.entity.obstacle
{
	public enum ObstacleStateType
	{
		None,
		Idle,
		Removing
	}	
}
