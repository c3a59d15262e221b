/*
 * Names only negative values, -2 and -1; the enum default 0 has no name.
 */
namespace jalnemex.strategy.scene.map
{
	public enum SpecialEntitiyMaskTitleType
	{
		Unuseable = -2,
		Empty = -1
	}
}
