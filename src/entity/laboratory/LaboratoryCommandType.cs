/*
 * Commands that switch a laboratory between idle and researching; None is the default.
 */
namespace jalnemex.strategy.entity.laboratory
{
	public enum LaboratoryCommandType
	{
		None,
		ToIdle,
		ToResearching
	}
}
