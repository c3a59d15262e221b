/*
 * Paired sprite paths for a piece of rubble: an opaque image and its alpha image.
 */
namespace jalnemex.strategy.entity.rubble
{
	public struct RubbleSpritePaths
	{
		public string Opaque;
		public string Alpha;
	}	
}
