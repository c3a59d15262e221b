/*
 * Sets up the dependency-injection context for an animation test scene. It binds a resource
 * provider and two component repositories, one of animation setups keyed by their Key and one of
 * entity view models keyed by Type. It then fills both repositories from Resources data files
 * through save/load pipelines. Last, it binds the animation services and the debug-buttons
 * mediator.
 */
using core.spriteanimations;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.core.serialization;
using jalnemex.strategy.entity;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using System.Collections.Generic;
using jalnemex.core.persistance;
using UnityEngine;
using Assets.Scripts.serialization.universal;

namespace core.spriteanimations.TestContext
{
    public class AnimationTestContext : MVCSContext
    {
        public AnimationTestContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void mapBindings()
        {
            base.mapBindings();

            injectionBinder.Bind<IResourceProvider>().To<DefaultResourceProvider>().ToSingleton().CrossContext();

            var animationsRepository = new ComponentRepository<EntityAnimationSetup, string>(x => x.Key);
            // The same instance is bound here and given to its pipeline below, so whatever Load
            // adds is what injected consumers see.
            injectionBinder.Bind<IComponentRepository<EntityAnimationSetup, string>>().To(animationsRepository)
                .ToSingleton().CrossContext();

            // Lookups by entity type use EntityTypeEqualityComparer.Default rather than
            // EntityType's own equality.
            var entityViewsRepository = new ComponentRepository<EntityViewImmutableModel, EntityType>(x => x.Type, EntityTypeEqualityComparer.Default);
            injectionBinder.Bind<IComponentRepository<EntityViewImmutableModel, EntityType>>().To(entityViewsRepository)
                .ToSingleton().CrossContext();

            var data = new List<ISaveLoadPipeline>()
            {
                new SaveLoadPipeline<EntityAnimationSetup>()
                {
                    // Animation setups come from a JSON file and view models from a CSV file, each
                    // with its own serializer.
                    CollectionSerializer = new JsonCollectionSmartDeserializer<EntityAnimationSetup>()
                    {
                        Serializer = new EntityAnimationSetupSerializer(),
                    },
                    Repository = animationsRepository,
                    DataPath = UnityPath.Resources("data/entity/animations/NewAnimationSetup"),
                    IsDataFile = true,
                },
                new SaveLoadPipeline<EntityViewImmutableModel>()
                {
                    CollectionSerializer = new CsvCollectionSerializer<EntityViewImmutableModel>()
                    {
                        Serializer = new EntityViewModelSerializer(),
                    },
                    Repository = entityViewsRepository,
                    DataPath = UnityPath.Resources("data/global/EntityViewDescriptions"),
                    IsDataFile = true,
                }
            };

            // Loading runs synchronously inside mapBindings, so both repositories are populated
            // before the services below are bound.
            foreach (var saveLoadPipeline in data)
            {
                saveLoadPipeline.Load();
            }

            injectionBinder.Bind<SpriteAnimiations>().ToSingleton().CrossContext();
            injectionBinder.Bind<AnimationConfig>().ToSingleton().CrossContext();

            // Each mediated DebugButtonsView gets a DebugButtonsMediator.
            mediationBinder.Bind<DebugButtonsView>().To<DebugButtonsMediator>();
        }
    }
}
