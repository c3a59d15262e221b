/*
 * Carries the newly entered state; ExecuteBattleSiteStateTransitionCommand dispatches it only on a
 * real change.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class BattleSiteEnteredStateSignal : Signal<BattleSiteStateType>
    {
    }
}
