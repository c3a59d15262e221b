/*
 * Sets up the test scene's StrangeIoC bindings on top of the base context. It binds debug panel
 * views to mediators, test-panel signals to their commands, and each site-loading signal to a
 * sequence. TestContextView builds the context in Start, and StartSignal begins the scene's
 * startup commands.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.scene;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.editDefaultLayout;
using jalnemex.strategy.scene.editSiteLayout;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using jalnemex.strategy.services;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.touch;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.test
{
    public class TestContext : SignalContext
    {
        public TestContext(MonoBehaviour contextView) : base(contextView)
        {

        }
        protected override void mapBindings()
        {
            // The base bindings go in first so these are added on top of them.
            base.mapBindings();

            //test panel
            mediationBinder.Bind<DebugPanelView>().To<DebugPanelMediator>();
            mediationBinder.Bind<DataInputDebugPanelView>().To<DataInputDebugPanelMediator>();
            mediationBinder.Bind<CurrencyDebugPanelView>().To<CurrencyDebugPanelMediator>();
            mediationBinder.Bind<PlayerStatsDebugPanelView>().To<PlayerStatsDebugPanelMediator>();
            mediationBinder.Bind<BattleLogDebugPanelView>().To<BattleLogDebugPanelMediator>();
            mediationBinder.Bind<EntityDebugPanelView>().To<EntityDebugPanelMediator>();
            mediationBinder.Bind<SinglePlayerDebugPanelView>().To<SinglePlayerDebugPanelMediator>();

            commandBinder.Bind<RemoveEntityUsingTestPanelSignal>().To<RemoveEntityUsingTestPanelCommand>();

            //single player battle
            injectionBinder.Bind<SinglePlayerEntryCreatedSignal>().ToSingleton();
            commandBinder.Bind<CreateSinglePlayerBattleEntrySignal>().To<CreateSinglePlayerBattleEntryCommand>();

            //site upgrade
            commandBinder.Bind<DowngradeEntitySignal>().To<DowngradeEntityCommand>();

            // InSequence runs the commands in order, each after the previous one completes. Every
            // load signal here unloads the other four sites before loading its own.
            commandBinder.Bind<LoadSinglePlayerBattleSiteSignal>().InSequence()
                             .To<UnloadHomeSiteCommand>()
                             .To<UnloadBattleSiteCommand>()
                             .To<UnloadEditDefaultLayoutCommand>()
                             .To<UnloadEditSiteLayoutCommand>()
                             .To<LoadSinglePlayerBattleSiteCommand>();

            commandBinder.Bind<LoadBattleSiteSignal>().InSequence()
                 .To<UnloadHomeSiteCommand>()
                .To<UnloadSinglePlayerBattleSiteCommand>()
                .To<UnloadEditDefaultLayoutCommand>()
                .To<UnloadEditSiteLayoutCommand>()
                .To<LoadBattleSiteCommand>();


        // Home site loading unloads the battle, single-player battle and both layout-editing
        // sites.
        commandBinder.Bind<LoadHomeSiteSignal>().InSequence()
            .To<UnloadBattleSiteCommand>()
                .To<UnloadSinglePlayerBattleSiteCommand>()
                .To<UnloadEditDefaultLayoutCommand>()
                .To<UnloadEditSiteLayoutCommand>()
                .To<LoadHomeSiteCommand>();

        // Default layout editing unloads the home, battle, single-player battle and site layout
        // sites.
        commandBinder.Bind<LoadEditDefaultLayoutSignal>().InSequence()
            .To<UnloadHomeSiteCommand>()
                .To<UnloadBattleSiteCommand>()
                .To<UnloadSinglePlayerBattleSiteCommand>()
                .To<UnloadEditSiteLayoutCommand>()
                .To<LoadEditDefaultLayoutCommand>();

            commandBinder.Bind<SelectLevelSignal>().To<SelectLevelCommand>();

            // A selected level opens the edit site layout after every other site is unloaded. The
            // signal is this scene's own: the home site's goes with each home site it loads.
            injectionBinder.Bind<LevelSelectedSignal>().ToSingleton();
            commandBinder.Bind<LevelSelectedSignal>().InSequence()
                 .To<UnloadHomeSiteCommand>()
                .To<UnloadBattleSiteCommand>()
                .To<UnloadSinglePlayerBattleSiteCommand>()
                .To<UnloadEditDefaultLayoutCommand>()
                .To<LoadEditSiteLayoutCommand>();


            // Without InSequence, both commands fire in order on dispatch, and
            // FinishContextLoadingCommand does not wait for TestStartCommand to finish.
            commandBinder.Bind<StartSignal>().To<TestStartCommand>().To<FinishContextLoadingCommand>();
        }
    }

    public class TestContextView : strange.extensions.context.impl.ContextView
    {
        public Camera camera;
        void Start()
        {
            // The context is created in Start, after this component's Awake.
            context = new TestContext(this);
        }
    }
}
