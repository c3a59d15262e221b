/*
 * Building sound events: OnSelection, OnConstruction and OnBeingHit, with None at 0.
 */
namespace jalnemex.strategy.sound
{
	public enum BuildingSoundType
	{
		None,
		OnSelection,
		OnConstruction,
		OnBeingHit
	}
}
