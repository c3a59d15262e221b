/*
 * Keeps the loading screen in step with loading signals. LoadHomeSiteSignal sets the plain loading
 * text. HttpGetBattlebaseSignal switches to the opponent-search text and shows the cancel button.
 * SiteLoadingFinishedSignal plays the view's loaded transition. Cancelling raises SceneService's
 * CancelLoading flag, then dispatches the cancel and home-site signals.
 */
using jalnemex.strategy.http;
using jalnemex.strategy.scene.homesite;
using strange.extensions.mediation.impl;
using UnityEngine.Events;

namespace jalnemex.strategy.scene.userInterface
{
	public class SceneLoadingMediator : Mediator
	{
		private string loadingText = "Loading...";

		private string lookingForOpponentsText = "Looking for opponent...";

		[Inject]
		public SceneLoadingView View { get; set; }

		[Inject]
		public SiteLoadingFinishedSignal SiteLoadingFinishedSignal { get; set; }

		[Inject]
		public SceneService SceneService { get; set; }

		[Inject]
		public LoadHomeSiteSignal LoadHomeSiteSignal { get; set; }

		[Inject]
		public CancelHttpGetBattleSiteSignal CancelHttpGetBattleSiteSignal { get; set; }

		[Inject]
		public HttpGetBattlebaseSignal HttpGetBattlebaseSignal { get; set; }

		[Inject]
		public UIControllerNew UIController { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			((UnityEvent)View.cancelButton.onClick).AddListener(OnCancelLoadingClicked);
			SiteLoadingFinishedSignal.AddListener(HandleLoadingFinished);
			HttpGetBattlebaseSignal.AddListener(HandleHttpGetBattlebaseSignal);
			LoadHomeSiteSignal.AddListener(OnLoadHomeSiteSignal);
		}

		public override void OnRemove()
		{
			SiteLoadingFinishedSignal.RemoveListener(HandleLoadingFinished);
			HttpGetBattlebaseSignal.RemoveListener(HandleHttpGetBattlebaseSignal);
			((UnityEvent)View.cancelButton.onClick).RemoveListener(OnCancelLoadingClicked);
			LoadHomeSiteSignal.RemoveListener(OnLoadHomeSiteSignal);
			base.OnRemove();
		}

		private void OnLoadHomeSiteSignal()
		{
			View.SetText(loadingText);
		}

		private void HandleLoadingFinished()
		{
			View.SetLoaded();
		}

		private void HandleHttpGetBattlebaseSignal()
		{
			View.SetText(lookingForOpponentsText);
			// The cancel button is shown only during the opponent search; SetLoaded or a cancel
			// hides it again.
			View.SetCancelButtonActive(state: true);
		}

		private void OnCancelLoadingClicked()
		{
			// The LoadHomeSiteSignal dispatch below also reaches OnLoadHomeSiteSignal in this
			// mediator, so the text switches back from the opponent text to loadingText.
			SceneService.CancelLoading = true;
			View.SetCancelButtonActive(state: false);
			CancelHttpGetBattleSiteSignal.Dispatch();
			LoadHomeSiteSignal.Dispatch();
		}
	}
}
