/*
 * Signal that LoadScreenCommand dispatches with the state of the screen it has just shown.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using strange.extensions.signal.impl;

    public class ScreenLoadedSignal : Signal<UserInterfaceStateType>
    {
    }
}
