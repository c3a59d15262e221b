/*
 * Carries the ID of a clicked level; BattleSelectionLevelMediator dispatches it.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class SelectLevelSignal : Signal<int>
    {
    }
}
