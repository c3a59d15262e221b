/*
 * Commands for an obstacle: go idle or start removing it; None is the default.
 */
namespace jalnemex.strategy.entity.obstacle
{
	public enum ObstacleCommandType
	{
		None,
		ToIdle,
		ToRemoving
	}
}
