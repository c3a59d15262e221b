/*
 * Removes the on-screen view of the unit with the injected ID. The view keyed by
 * GameEntity.Unit(ID) has its Root returned to the resource provider and is then dropped from the
 * view repository. If no view exists, nothing happens, and the runtime data in MutableModels is
 * left alone.
 */
namespace jalnemex.strategy.army.controller
{
    using jalnemex.core.repositories;
    using UnityEngine;
    using jalnemex.core.pools;
    using strategy.buildings;
    using strategy.core;
    using strange.extensions.command.impl;

    public class UnitDespawnCommand : Command
    {
        [Inject]
        public int ID { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData> MutableModels { get; set; }

        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> UnitInstanceViews { get; set; }

        [Inject]
        public IResourceProvider ResourceProvider { get; set; }

        public override void Execute()
        {
            var itemView = UnitInstanceViews.FindByKey(GameEntity.Unit(ID));

            if (itemView != null)
            {
                // Root is passed by ref, so the provider can clear or replace the field. This
                // happens before the view is removed from the repository.
                ResourceProvider.Return(ref itemView.Root);
                UnitInstanceViews.Remove(itemView);
            }
        }
    }
}
