namespace jalnemex.strategy.scene.userInterface
{
    using strange.extensions.signal.impl;

    public class UnloadPopupSignal : Signal<UserInterfaceStateType>
    {
    }
}
