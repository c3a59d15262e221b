/*
 * File loader kinds, valued from None at 0 to Server at 4.
 */
namespace jalnemex.strategy.services
{
	public enum FileLoaderType
	{
		None,
		Generic,
		Resource,
		Persistent,
		Server
	}
}
