/*
 * States of a laboratory; they match LaboratoryCommandType one to one.
 */
namespace jalnemex.strategy.entity.laboratory
{
	public enum LaboratoryStateType
	{
		None,
		Idle,
		Researching
	}
}
