/*
 * Serves the parts of the current cached battle as if they were loadable files. LoadFile looks the
 * resource type up in CachedBattleModel.Data and returns an empty string when that part is absent.
 * GetFile is not supported and throws NotSupportedException.
 */
using System;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    public class BattleCacheService : IFileLoaderService<ResourceType, string>
    {
        [Inject]
        public CachedBattleModel CachedBattleModel { get; set; }

        public event Action Success;
        public event Action Failure;

        public string GetFile()
        {
            throw new NotSupportedException();
        }

        public string LoadFile(ResourceType type)
        {
            return CachedBattleModel.Data.ContainsKey(type) ? CachedBattleModel.Data[type] : string.Empty;
        }
    }
}
