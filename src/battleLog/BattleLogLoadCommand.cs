/*
 * Restores the unread battle log count from the saved file and dispatches it through
 * BattleLogAddedSignal.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;
using strange.extensions.command.impl;

namespace jalnemex.strategy.battleLog
{
    public class BattleLogLoadCommand : Command
    {
        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public BattleLogSetModel BattleLogSetModel { get; set; }

        [Inject]
        public BattleLogAddedSignal BattleLogAddedSignal { get; set; }

        public override void Execute()
        {
            string fileData = ResourceLoaderService.LoadFile(ResourceType.BattleLog);

            // An empty file, as BattleLogClearCommand writes it, changes nothing and dispatches
            // nothing.
            if (fileData.Length > 0)
            {
                Data outFileData = JsonMapper.ToObject<Data>(fileData);
                BattleLogSetModel.LogsNew = outFileData.LogsNew;
                BattleLogAddedSignal.Dispatch(BattleLogSetModel.LogsNew);
            }
        }

        /// <summary>
        /// LitJson fills this by member name, so LogsNew must match the key that
        /// BattleLogAddCommand writes.
        /// </summary>
        private struct Data
        {
            public int LogsNew;
        }
    }
}
