/*
 * Carries the newly selected level ID to listeners such as BattleSelectionLevelMediator.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class LevelSelectedSignal : Signal<int>
    {
    }
}
