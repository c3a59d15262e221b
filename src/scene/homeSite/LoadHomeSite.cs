/*
 * Defines a small Strange context that binds StartSignal, a context view that creates that context
 * on Start, and a start command that only logs an error. It then defines the command that loads
 * the HomeSite scene additively. That command runs only when the scene is not loaded yet and is in
 * the build list. It retains itself while a coroutine waits for the load, switches the UI to home
 * or tutorial home, and waits two frames before announcing that loading has finished. It then
 * hides the loading screen after a configured delay and releases itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalnemex.strategy.config;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy;
using jalnemex.strategy.missions;
using UnityEngine.SceneManagement;

namespace jalnemex.strategy.scene.homesite
{
	public class CollectorContext : SignalContext
	{
		public CollectorContext (MonoBehaviour contextView)
			: base(contextView)
		{
		}

		protected override void mapBindings ()
		{
			base.mapBindings();

			// StartSignal is bound here with no command attached.
			commandBinder.Bind<StartSignal> ();
		}
	}

	public class CollectorContextView : strange.extensions.context.impl.ContextView
	{
		void Start ()
		{
			context = new CollectorContext (this);
		}
	}

	public class CollectorStartCommand : strange.extensions.command.impl.Command
	{
		[Inject (strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)]
		public GameObject ContextView { get; set; }

		public override void Execute ()
		{
			Debug.LogError ("CollectorStartCommand::Execute");
		}

	}
}

namespace jalnemex.strategy.scene.homesite
{
	public class LoadHomeSiteCommand : strange.extensions.command.impl.Command
	{
		[Inject] public SceneService SceneService { get; set; }
		[Inject] public Config Config { get; set; }
		[Inject] public UIControllerNew UIController { get; set; }
		[Inject] public SiteLoadingFinishedSignal SiteLoadingFinishedSignal { get; set; }
		[Inject] public ICoroutineRunner CoroutineRunner { get; set; }
		[Inject] public AtlasHelper AtlasHelper { get; set; }
		[Inject] public Tutorial Tutorial { get; set; }
		[Inject] public CloseAllPopupsSignal CloseAllPopupsSignal { get; set; }

		public override void Execute ()
		{
			if (!SceneService.SceneLoaded ("HomeSite") && SceneService.GetBuildSceneList ().Contains ("HomeSite"))
			{
				// Retain keeps Strange from finishing the command when Execute returns; the
				// matching Release comes at the end of LoadScene. If either check fails, the
				// command ends at once and nothing loads.
				Retain ();

				AtlasHelper.CleanUp ();
				CoroutineRunner.StartCoroutine (LoadScene ());
			}
		}

		private IEnumerator LoadScene ()
		{
			AsyncOperation asyncLoad = SceneManager.LoadSceneAsync ("HomeSite", LoadSceneMode.Additive);
			while (!asyncLoad.isDone)
			{
				yield return null;
			}

			// Network updates are unblocked only after the scene has finished loading, and before
			// the UI switch.
			Config.Network.BlockUpdate = false;

			if (Tutorial.Active)
				UIController.Switch (UserInterfaceStateType.TutorialHome);
			else
				UIController.Switch (UserInterfaceStateType.Home);

			//do not wait!!! stuff still loading in texts
			yield return null;
			yield return null;

			SiteLoadingFinishedSignal.Dispatch ();

			// The loading screen stays up for GetLoadingDelay seconds after the finished signal is
			// dispatched.
			yield return new WaitForSeconds (SceneService.GetLoadingDelay ());
            UIController.Hide (UserInterfaceStateType.SceneLoading);

            // CancelLoading is reset once loading completes, just before the command releases
            // itself.
            SceneService.CancelLoading = false;

			Release ();
		}
	}
}
