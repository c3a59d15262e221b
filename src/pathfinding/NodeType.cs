/*
 * Pathfinding node flags; Air is 0, meaning no bit is set, so Land | Wall is 5.
 */
using System;
namespace jalnemex.strategy.pathfinding
{
	[Flags]
	public enum NodeType
	{
		Air = 0,
		Land = 1,
		Building = 2,
		Wall = 4,
		Invisible = 8
	}
}
