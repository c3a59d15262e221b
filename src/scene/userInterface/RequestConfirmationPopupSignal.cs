/*
 * Signal carrying the ConfirmationType for which a confirmation popup is requested.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class RequestConfirmationPopupSignal : Signal<ConfirmationType> { }
}
