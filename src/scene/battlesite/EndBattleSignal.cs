/*
 * No payload; both end-of-battle coroutines dispatch it once no projectile models remain.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class EndBattleSignal : Signal
    {

    }
}
