/*
 * Parameterless signal named for saving the edited layout.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.editDefaultLayout
{
	public class SaveLayoutSignal : Signal
	{}
}
