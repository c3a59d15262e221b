/*
 * Parameterless signal the debug panel mediator dispatches when the "+" item is clicked.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.test
{
    public class CreateSinglePlayerBattleEntrySignal : Signal
    {
    }
}
