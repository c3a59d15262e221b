using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// A button of the selected entity's menu was clicked; carries its action.
    /// </summary>
    public class PerformEntityMenuActionSignal : Signal<EntityActionType>
    {
    }
}
