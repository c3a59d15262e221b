/*
 * Column indices for army camp entries: 0 is entity type, 1 is dialog type.
 */
namespace jalnemex.strategy.entity.armyCamp
{
	enum EntryColumns
	{
		EntityType,
		DialogType
	}
}
