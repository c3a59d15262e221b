/*
 * Saves the battle cache. Execute hands the injected BattleCacheModel to its serializer and writes
 * the resulting string as the BattleCache resource. InitializeBattleCacheModelCommand reads the
 * same resource type back.
 */
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.serialization;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class SaveBattleCacheSetModelCommand : Command
    {
        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public BattleCacheModelSerializer BattleCacheModelSerializer { get; set; }

        [Inject]
        public BattleCacheModel BattleCacheModel { get; set; }

        public override void Execute()
        {
            Save();
        }

        /// <summary>
        /// Save is public so callers can save without running the command. The serializer receives
        /// only BattleCacheModel, so a battle already dequeued into CachedBattleModel is not part
        /// of its input.
        /// </summary>
        public void Save()
        {
            string data = BattleCacheModelSerializer.Serialize(BattleCacheModel);

            ResourceSaverService.SaverFileString(ResourceType.BattleCache, data);
        }
    }
}
