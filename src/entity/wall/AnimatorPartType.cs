/*
 * Bit flags for wall animator parts, combined with bitwise OR; for example WallLeftSide |
 * WallRightSide is 1536.
 */
using System;
namespace jalnemex.strategy.entity.wall
{
	[Flags]
	public enum AnimatorPartType
	{
		None = 0,
		Domain = 1,
		Carpet = 2,
		ConstructionSite = 4,
		Fence = 8,
		Rubble = 16,
		Shadow = 32,
		Sand = 64,
		Animation = 128,
		Particle = 256,
		WallLeftSide = 512,
		WallRightSide = 1024,
		StorageIndicator = 2048,
		Gun = 4096,
		Unit = 8192,
		UnitShadow = 16384
	}
}
