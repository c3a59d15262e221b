/*
 * Declares an empty model class for the main scene, with no state.
 */
namespace jalnemex.strategy.scene.main
{
	public class MainModel
	{
	}
}
