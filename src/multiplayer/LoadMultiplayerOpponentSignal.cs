/*
 * Carries an array of BattleEntry objects to its listeners when dispatched.
 */
using jalnemex.strategy.scene.battlesite;
using strange.extensions.signal.impl;


namespace jalnemex.strategy.multiplayer
{
    public class LoadMultiplayerOpponentSignal : Signal<BattleEntry[]>
    {
        public LoadMultiplayerOpponentSignal()
        {
        }
    }
}
