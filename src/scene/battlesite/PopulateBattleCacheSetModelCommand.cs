/*
 * Fetches the Battles resource only when the battle cache queue is empty, then feeds it through
 * BattleCacheModelDeserializer, which also loads the first battle into CachedBattleModel. If
 * battles are already queued, the command finishes at once.
 */
using jalnemex.strategy.services;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class PopulateBattleCacheSetModelCommand : Command
    {
        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public BattleCacheModelDeserializer BattleCacheModelDeserializer { get; set; }

        [Inject]
        public BattleCacheModel BattleCacheModel { get; set; }

        private string _data;

        public override void Execute()
        {
            if(BattleCacheModel.CachedBattles.Count == 0)
            {
                // Retain keeps the command alive until a loader event arrives. It comes before
                // subscribing and loading, so an event raised during LoadFile still finds the
                // command retained. LoadFile's return value is not used; the content is read
                // through GetFile on success.
                Retain();
                ResourceLoaderService.Success += HandleSuccess;
                ResourceLoaderService.Failure += HandleFailure;

                ResourceLoaderService.LoadFile(strings.ResourceType.Battles);
            }
        }

        /// <summary>
        /// Each handler unsubscribes from both events before Release, so a later load by the same
        /// service does not call into this finished command.
        /// </summary>
        private void HandleFailure()
        {
            ResourceLoaderService.Success -= HandleSuccess;
            ResourceLoaderService.Failure -= HandleFailure;

            Release();
        }

        private void HandleSuccess()
        {
            ResourceLoaderService.Success -= HandleSuccess;
            ResourceLoaderService.Failure -= HandleFailure;

            _data = ResourceLoaderService.GetFile();

            BattleCacheModelDeserializer.Deserialize(_data, BattleCacheModel);

            Release();
        }
    }
}
