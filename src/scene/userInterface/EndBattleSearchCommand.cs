/*
 * Command whose Execute only writes a fixed message to the Unity debug log and returns, with no
 * other effect.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.scene.site;
using jalnemex.core.extensions;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.vip;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class EndBattleSearchCommand : Command
    {
        public override void Execute()
        {
            Debug.Log("end-battle-search");
            return;
        }
    }
}
