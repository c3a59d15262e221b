/*
 * Drives projectile visuals each frame from the projectile repositories. Each mutable projectile
 * model is paired with its immutable model by EntityID. Spawning projectiles are handed to the
 * particle system, and travelling ones are updated toward their target coordinates; after that the
 * system runs its own update. The system is built after injection and cleared when the mediator is
 * removed.
 */
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.core.particles;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    public class ProjectileSetMediator : Mediator
    {
        [Inject]
        public ProjectileSetView ProjectileSetView { get; set; }
        [Inject]
        public SortingOrderService SortingOrderService { get; set; }
        [Inject]
        public ICrudRepository<ProjectileMutableModel> ProjectileMutableModels { get; set; }
        [Inject]
        public IReadOnlyRepository<ProjectileImmutableModel> ProjectileImmutableModels { get; set; }
        [Inject]
        public IResourceProvider ResourceProvider { get; set; }
        [Inject]
        public MapService MapService { get; set; }

        public PartileProjectileSystem PartileProjectileSystem;
        
        [PostConstruct]
        public void PostConstruct()
        {
            // Built in PostConstruct because injected properties are only set after the
            // constructor has run.
            PartileProjectileSystem = new PartileProjectileSystem(ResourceProvider, SortingOrderService, MapService);
        }
        
        public override void OnRegister()
        {
            ProjectileSetView.SetServices(SortingOrderService);
        }

        public override void OnRemove()
        {
            PartileProjectileSystem.Clear();
        }

        private void Update()
        {
            for (int i = 0; i < ProjectileMutableModels.Count(); i++)
            {
                ProjectileMutableModel mutableModel = ProjectileMutableModels[i];
                ProjectileImmutableModel immutableModel = ProjectileImmutableModels.GetByID(mutableModel.EntityID);

                // Destructing and Destroyed states get no per-frame call here.
                switch (mutableModel.StateType)
                {
                    case ProjectileStateType.Spawning:
                        PartileProjectileSystem.SpawnProjectile(immutableModel, mutableModel);
                        
                        break;
                    
                    case ProjectileStateType.Travelling:
                        PartileProjectileSystem.UpdateView(mutableModel.ID, mutableModel.TargetCoordinates);
                        break;
                    
                    case ProjectileStateType.Destructing:
                        break;
                    case ProjectileStateType.Destroyed:
                        break;
                }
            }
            
            // Runs once per frame, after every model has been processed.
            PartileProjectileSystem.Update();
        }
    }
}
