/*
 * Storage fill states with explicit values; Full is 4, while StorageCommandType.ToFull is 3.
 */
namespace jalnemex.strategy.entity.storage
{
	public enum StorageStateType
	{
		None,
		Empty,
		PartiallyFilled = 2,
		Full = 4
	}
}
