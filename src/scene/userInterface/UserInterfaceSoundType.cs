/*
 * User interface sound types, with only None defined.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public enum UserInterfaceSoundType
	{
		None
	}
}
