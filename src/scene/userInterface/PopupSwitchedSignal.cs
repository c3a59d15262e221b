/*
 * Signal carrying an array of UserInterfaceStateType values when popups switch.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using strange.extensions.signal.impl;

    public class PopupSwitchedSignal : Signal<UserInterfaceStateType[]>
    {
    }
}
