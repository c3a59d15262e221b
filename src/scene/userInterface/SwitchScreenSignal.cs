/*
 * Signal with one payload, a user-interface command type, for switching screens.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class SwitchScreenSignal : Signal<UserInterfaceCommandType> { }
}
