/*
 * Signal carrying an entity ID and its new visibility; ShowHiddenRevealableBuildingsCommand
 * dispatches it with true.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.stealth
{
    public class EntityVisibilityChangedSignal : Signal<int,bool> {

    }
}
