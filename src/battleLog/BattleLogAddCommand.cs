/*
 * Adds the injected Count to the unread battle log total, saves the new total as JSON and
 * dispatches BattleLogAddedSignal with it.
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
    public class BattleLogAddCommand : Command
    {
        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public BattleLogSetModel BattleLogSetModel { get; set; }

        [Inject]
        public BattleLogAddedSignal BattleLogAddedSignal { get; set; }

        [Inject]
        public int Count { get; set; }

        public override void Execute()
        {
            BattleLogSetModel.LogsNew += Count;

            // Written as {"LogsNew":N}, the shape BattleLogLoadCommand reads: with 2 stored and a
            // Count of 3, the file holds {"LogsNew":5}.
            string data = "{\"LogsNew\":" + BattleLogSetModel.LogsNew + "}";
            ResourceSaverService.SaverFileString(ResourceType.BattleLog, data);

            BattleLogAddedSignal.Dispatch(BattleLogSetModel.LogsNew);
        }
    }
}
