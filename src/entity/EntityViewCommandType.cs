/*
 * Commands that move an entity view between states; None, value 0, is the default.
 */
namespace jalnemex.strategy.entity
{
	public enum EntityViewCommandType
	{
		None,
		ToIdle,
		ToSelected,
		ToDragging,
		ToRemoved
	}
}
