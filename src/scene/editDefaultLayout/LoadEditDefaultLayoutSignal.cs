/*
 * Parameterless signal named for loading the edit-default-layout scene.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.editDefaultLayout
{
	public class LoadEditDefaultLayoutSignal : Signal
	{}
}
