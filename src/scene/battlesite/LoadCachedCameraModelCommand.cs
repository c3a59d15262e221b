/*
 * Restores CameraModel from the Camera part of the current cached battle. A non-empty
 * CachedBattleModel.Data shows that a battle has been loaded from the cache; otherwise nothing is
 * deserialized and an error is logged.
 */
using jalnemex.strategy.scene.camera;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class LoadCachedCameraModelCommand : Command
    {
        [Inject]
        public CachedBattleModel CachedBattleModel { get; set; }

        [Inject]
        public BattleCacheService BattleCacheService { get; set; }

        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public CameraModelDeserializer CameraModelDeserializer { get; set; }

        public override void Execute()
        {
            if (CachedBattleModel.Data.Count > 0)
            {
                CameraModelDeserializer.Deserialize(BattleCacheService.LoadFile(strings.ResourceType.Camera), CameraModel);
            }
            else {
                UnityEngine.Debug.LogError("No Cached Camera");
            }
        }
    }
}
