/*
 * Signal carrying the UserInterfaceStateType of a screen to load.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using strange.extensions.signal.impl;

    public class LoadScreenSignal : Signal<UserInterfaceStateType>
    {
    }
}
