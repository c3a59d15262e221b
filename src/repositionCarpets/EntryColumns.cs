/*
 * Column indices for carpet entries: 0 is size, 1 is path.
 */
namespace jalnemex.strategy.repositionCarpets
{
	enum EntryColumns
	{
		Size,
		Path
	}	
}
