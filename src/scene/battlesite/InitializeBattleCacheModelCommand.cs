/*
 * Loads the saved BattleCache resource synchronously and deserializes it into the shared
 * BattleCacheModel. The deserializer appends to the queue and dequeues its head into
 * CachedBattleModel, so running this command also selects the current battle.
 */
using jalnemex.strategy.services;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    public class InitializeBattleCacheModelCommand : Command
    {
        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public BattleCacheModelDeserializer BattleCacheModelDeserializer { get; set; }

        [Inject]
        public BattleCacheModel BattleCacheModel { get; set; }

        public override void Execute()
        {
            string data = ResourceLoaderService.LoadFile(strings.ResourceType.BattleCache);
            
            BattleCacheModelDeserializer.Deserialize(data, BattleCacheModel);
        }
    }
}
