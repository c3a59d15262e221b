/*
 * Signal carrying the UserInterfaceStateType of a screen to unload.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using strange.extensions.signal.impl;

    public class UnloadScreenSignal : Signal<UserInterfaceStateType>
    {
    }
}
