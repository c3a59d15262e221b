/*
 * Parameterless signal; when it is dispatched, RestoreSaveMediator hides the prompt panel and
 * shows the loader.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class RestoreSaveStartLoader : Signal
	{
	}
}
