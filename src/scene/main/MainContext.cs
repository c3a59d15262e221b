using jalnemex.core.context;
using jalnemex.core.persistance;
using jalnemex.strategy.application.contorller;
using jalnemex.strategy.config;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.dataPath;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.settings;
using jalnemex.strategy.strings;
using strange.extensions.context.api;
using UnityEngine;

namespace jalnemex.strategy.scene.main
{
	/// <summary>
	/// The root context of the Loading scene and the first context of the game. It binds what the
	/// scene contexts take from it and what no other context binds, shared across contexts, and
	/// its StartSignal runs the loading in order:
	/// 1. the UI roots and UIControllerNew, which the scene contexts read from this context;
	/// 2. the file services and the resource descriptions, which every later load reads through;
	/// 3. the configs, then the application model and settings, which read the configs;
	/// 4. the player's and the enemy's JalnemexContext with their entity sets;
	/// 5. LoadHomeSiteCommand, which loads the HomeSite scene, whose context starts on its own;
	/// 6. FinishContextLoadingCommand, which announces that this context has loaded.
	/// </summary>
	public class MainContext : SignalContext
	{
		public MainContext(MonoBehaviour contextView, ContextStartupFlags flags) : base(contextView, flags)
		{
		}

		protected override void mapBindings()
		{
			base.mapBindings();

			// 1. The "UI" child of the Loading scene's root holds SafeArea, where screens open.
			GameObject uiRoot = (contextView as GameObject).transform.Find("UI").gameObject;
			injectionBinder.Bind<GameObject>().To(uiRoot).ToName("MAIN-UI").CrossContext();
			injectionBinder.Bind<GameObject>().To(uiRoot).ToName("UI");
			injectionBinder.Bind<UIData>().ToSingleton().CrossContext();
			injectionBinder.Bind<UIService>().ToSingleton().CrossContext();
			injectionBinder.Bind<UIControllerNew>().ToSingleton().CrossContext();

			// 2. Files are read from Resources or the persistent data path as the resource
			// descriptions say.
			injectionBinder.Bind<CSVFileParserService>().ToSingleton().CrossContext();
			injectionBinder.Bind<EnumParser>().ToValue(EnumParser.Default).CrossContext();
			injectionBinder.Bind<string>().To("data/global/ResourceDescriptions").ToName(ResourceType.GlobalResourceDescriptions).CrossContext();
			injectionBinder.Bind<IStringFileLoaderService>().To<GenericFileLoaderService>().ToSingleton().ToName(FileLoaderType.Generic).CrossContext();
			injectionBinder.Bind<IStringFileLoaderService>().To<ResourceFileLoaderService>().ToSingleton().ToName(FileLoaderType.Resource).CrossContext();
			injectionBinder.Bind<IStringFileLoaderService>().To<PersistentFileLoaderService>().ToSingleton().ToName(FileLoaderType.Persistent).CrossContext();
			injectionBinder.Bind<PersistentFileSaverService>().ToSingleton().CrossContext();
			injectionBinder.Bind<ResourceSetModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<ResourceLoaderService>().ToSingleton().CrossContext();
			injectionBinder.Bind<ResourceSaverService>().ToSingleton().CrossContext();
			injectionBinder.Bind<GameConfigs>().ToSingleton().CrossContext();

			// 3. Configs, the application model and the settings.
			injectionBinder.Bind<Config>().ToSingleton().CrossContext();
			injectionBinder.Bind<ApplicationModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<SettingsModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<LoadingModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<SceneService>().ToSingleton().CrossContext();
			commandBinder.Bind<SaveApplicationModelSignal>().To<SaveApplicationModelCommand>();

			// 4. The player's and the enemy's models.
			BindJalnemexContext(BindingType.Player);
			BindJalnemexContext(BindingType.Enemy);

			// 5. and 6. The loading, in order, ending in the home site.
			commandBinder.Bind<StartSignal>().InSequence()
				.To<LoadGlobalResourceSetModelDataCommand>()
				.To<LoadConfigCommand>()
				.To<InitializeApplicationModelCommand>()
				.To<InitializeApplicationSettingsCommand>()
				.To<LoadHomeSiteCommand>()
				.To<FinishContextLoadingCommand>();
			injectionBinder.Bind<ContextLoaded>().ToSingleton().CrossContext();
		}

		private void BindJalnemexContext(BindingType bindingType)
		{
			var jalnemexContext = new JalnemexContext();
			jalnemexContext.Bind(new EntitySetModel());
			injectionBinder.Bind<JalnemexContext>().To(jalnemexContext).ToName(bindingType).CrossContext();
			jalnemexContext.Start();
		}
	}
}
