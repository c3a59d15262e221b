/*
 * Signal with one payload, a user-interface command type, for switching popups.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class SwitchPopupSignal : Signal<UserInterfaceCommandType> { }
}
