/*
 * Currency storage entry columns; level-specific data starts at 2, after EntityType and Size.
 */
namespace jalnemex.strategy.entity.storage
{
	internal enum EntryCurrencyColumns
	{
		EntityType,
		Size,
		LevelSpecificDataStart = 2
	}
}
