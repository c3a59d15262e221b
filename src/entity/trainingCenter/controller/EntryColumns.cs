/*
 * Training center columns; the only one, HousingSpaceMultiplier, is ordinal 0.
 */
namespace jalnemex.strategy.entity.trainingCenter.controller
{
	internal enum EntryColumns
	{
		HousingSpaceMultiplier
	}
}
