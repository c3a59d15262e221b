/*
 * File saver kinds; Persistent is 1 here but 3 in FileLoaderType.
 */
namespace jalnemex.strategy.services
{
	public enum FileSaverType
	{
		None,
		Persistent,
		Resource
	}
}
