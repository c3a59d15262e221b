/*
 * Shared multiplayer state: the opponents still queued and the entry chosen for battle.
 */
using System.Collections.Generic;
using jalnemex.strategy.scene.battlesite;

namespace jalnemex.strategy.multiplayer
{
    public class MultiplayerModel
    {
        public Queue<BattleEntry> Opponents;
        public BattleEntry BattleEntry;

        public MultiplayerModel()
        {
        }
    }
}
