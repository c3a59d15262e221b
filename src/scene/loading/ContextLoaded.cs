/*
 * Parameterless strange signal that FinishContextLoadingCommand dispatches.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.loading
{
	public class ContextLoaded : Signal {}
}
