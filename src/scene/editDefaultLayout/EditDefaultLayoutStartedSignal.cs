/*
 * Parameterless signal announcing that edit-default-layout start-up has finished.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.editDefaultLayout
{
	public class EditDefaultLayoutStartedSignal : Signal
	{}
}
