/*
 * Storage fill commands, valued from None at 0 to ToFull at 3.
 */
namespace jalnemex.strategy.entity.storage
{
	public enum StorageCommandType
	{
		None,
		ToEmpty,
		ToPartiallyFilled,
		ToFull
	}
}
