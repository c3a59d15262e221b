/*
 * Offence command types, whose only member is None with value 0.
 */
namespace jalnemex.strategy.entity.offence
{
	public enum OffenceCommandType
	{
		None
	}
}
