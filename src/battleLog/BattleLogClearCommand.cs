/*
 * Resets the unread battle log count to zero, writes an empty string to the battle log file and
 * dispatches the zero. BattleLogLoadCommand skips an empty file, so a load after a clear leaves
 * LogsNew as it is.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.battleLog
{
    public class BattleLogClearCommand : Command
    {
        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public BattleLogSetModel BattleLogSetModel { get; set; }

        [Inject]
        public BattleLogAddedSignal BattleLogAddedSignal { get; set; }

        public override void Execute()
        {
            BattleLogSetModel.LogsNew = 0;
            string data = string.Empty;
            ResourceSaverService.SaverFileString(ResourceType.BattleLog, data);

            BattleLogAddedSignal.Dispatch(BattleLogSetModel.LogsNew);
        }
    }
}
