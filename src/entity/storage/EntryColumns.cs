/*
 * Storage entry columns: EntityType at ordinal 0 and DialogType at 1.
 */
namespace jalnemex.strategy.entity.storage
{
	internal enum EntryColumns
	{
		EntityType,
		DialogType
	}
}
