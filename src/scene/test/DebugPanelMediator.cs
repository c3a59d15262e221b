/*
 * Connects the main debug panel view to game actions. View events and button clicks either toggle
 * sub-panels on the view, dispatch scene-loading and reload signals, or call injected services and
 * test helpers. Every subscription is made in OnRegister and undone in OnRemove. The animation
 * toggle flips a static flag that the sprite animation code shares.
 */
using core.spriteanimations;
using jalnemex.strategy.alliance;
using jalnemex.strategy.battleLog;
using jalnemex.strategy.chat;
using jalnemex.strategy.http;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.editDefaultLayout;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.specialOffers;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.test
{
    public class DebugPanelMediator : Mediator
	{
		[Inject] public DebugPanelView View { get; set; }
		[Inject] public LoadSinglePlayerBattleSiteSignal LoadSinglePlayerBattleSiteSignal { get; set; }
		[Inject] public LoadBattleSiteSignal LoadBattleSiteSignal { get; set; }
		[Inject] public LoadHomeSiteSignal LoadHomeSiteSignal { get; set; }
		[Inject] public BattleLogSetModel BattleLogSetModel { get; set; }
		[Inject] public LoadEditDefaultLayoutSignal LoadEditDefaultLayoutSignal { get; set; }
		[Inject] public UIControllerNew UIController { get; set; }
		[Inject] public ReloadGameSignal ReloadGameSignal { get; set; }
		
		[Inject] public SpecialOffersService SpecialOffersService { get; set; }

		[Inject]
		public HttpService HttpService { get; set; }
		
		[Inject]
		public AllianceTest AllianceTest { get; set; }
		
		[Inject]
		public ChatTest ChatTest { get; set; }

		
		
		/// <summary>
		/// Two wiring styles are used here: C# events that the view raises, and onClick listeners
		/// on buttons that the view exposes directly. Every one of those buttons must be assigned,
		/// because each is dereferenced here.
		/// </summary>
		public override void OnRegister()
		{
			View.CloseButtonClicked += HandleCloseButtonClicked;
			View.OpenSinglePlayerBattleSiteButtonClicked += HandleOpenSinglePlayerBattleSiteButtonClicked;
			View.OpenBattleSiteButtonClicked += HandleOpenBattleSiteButtonClicked;
			View.OpenHomeSiteButtonClicked += HandleOpenHomeSiteButtonClicked;
			View.ServerTestPanelButtonClicked += HandleServerTestPanelButtonClicked;
			View.DataInputPanelButtonClicked += HandleDataInputPanelButtonClicked;
			View.BattleLogPanelButtonClicked += HandleBattleLogPanelButtonClicked;
			View.EditLayoutButtonClicked += HandleEditLayoutButtonClicked;

			View.ReloadButton.onClick.AddListener(HandleReload);
			View.ResetButton.onClick.AddListener(HandleReset);
			View.SpecialOffersButton.onClick.AddListener(HandleSpecialOffers);

			View.AllianceTest.onClick.AddListener(HandleAllianceTest);
			View.ChatTest.onClick.AddListener(HandleChatTest);
			View.ToggleAnimationUpdate.onClick.AddListener(OnAnimUpdateToggle);
		}
		
		/// <summary>
		/// Flips the static UpdateEnabled flag and relabels the button with the action the next
		/// click will take. Turning updates off sets the label to EnableAnimations, and turning
		/// them on sets it to DisableAnimations. If the button has no Text child, the label is left
		/// as it is.
		/// </summary>
		private void OnAnimUpdateToggle()
		{
			if (global::core.spriteanimations.SpriteAnimiations.UpdateEnabled)
			{
				global::core.spriteanimations.SpriteAnimiations.UpdateEnabled = false;
				Text text = View.ToggleAnimationUpdate.GetComponentInChildren<Text>();
				if(text != null)
				{
					text.text = "EnableAnimations";
				}
			}
			else
			{
				global::core.spriteanimations.SpriteAnimiations.UpdateEnabled = true;
				Text text = View.ToggleAnimationUpdate.GetComponentInChildren<Text>();
				if(text != null)
				{
					text.text = "DisableAnimations";
				}
			}
		}

		/// <summary>
		/// Removes the same fourteen handlers that OnRegister adds, eight view events and six
		/// button listeners, so a removed mediator no longer reacts to the view.
		/// </summary>
		public override void OnRemove()
		{
			View.CloseButtonClicked -= HandleCloseButtonClicked;
			View.OpenSinglePlayerBattleSiteButtonClicked -= HandleOpenSinglePlayerBattleSiteButtonClicked;
			View.OpenBattleSiteButtonClicked -= HandleOpenBattleSiteButtonClicked;
			View.OpenHomeSiteButtonClicked -= HandleOpenHomeSiteButtonClicked;
			View.ServerTestPanelButtonClicked -= HandleServerTestPanelButtonClicked;
			View.DataInputPanelButtonClicked -= HandleDataInputPanelButtonClicked;
			View.BattleLogPanelButtonClicked -= HandleBattleLogPanelButtonClicked;
			View.EditLayoutButtonClicked -= HandleEditLayoutButtonClicked;
			
			View.ReloadButton.onClick.RemoveListener(HandleReload);
			View.ResetButton.onClick.RemoveListener(HandleReset);
			View.SpecialOffersButton.onClick.RemoveListener(HandleSpecialOffers);
			View.ToggleAnimationUpdate.onClick.RemoveListener(OnAnimUpdateToggle);
			
			View.AllianceTest.onClick.RemoveListener(HandleAllianceTest);
			View.ChatTest.onClick.RemoveListener(HandleChatTest);
		}

		private void HandleEditLayoutButtonClicked()
		{
			LoadEditDefaultLayoutSignal.Dispatch();
		}

		private void HandleServerTestPanelButtonClicked()
		{
			View.ToggleServerPanelContent();
		}

		private void HandleDataInputPanelButtonClicked()
		{
			View.ToggleDataInputPanel();
		}

		private void HandleCloseButtonClicked()
		{
			View.ToggleContent();
		}

		private void HandleBattleLogPanelButtonClicked()
		{
			View.ToggleBattleLogPanel();
		}

		private void HandleOpenSinglePlayerBattleSiteButtonClicked()
		{
			LoadSinglePlayerBattleSiteSignal.Dispatch();
		}

		private void HandleOpenBattleSiteButtonClicked()
		{
			// This is the only site loader here that also switches the UI controller. It sets the
			// Battle interface state before dispatching the load signal.
			UIController.Switch(UserInterfaceStateType.Battle);
			LoadBattleSiteSignal.Dispatch();
		}

		private void HandleOpenHomeSiteButtonClicked()
		{
			LoadHomeSiteSignal.Dispatch();
		}
		
		private void HandleReload()
		{
			ReloadGameSignal.Dispatch();
		}
		
		private void HandleReset()
		{
			// This handler calls the HTTP service directly instead of dispatching a signal.
			HttpService.ResetProfile();
		}

		private void HandleSpecialOffers()
		{
			SpecialOffersService.OpenWindow(false);
		}

		private void HandleAllianceTest()
		{	
			// The alliance and chat helpers are injected objects; StartTest is called again on
			// every click.
			AllianceTest.StartTest();
		}

		private void HandleChatTest()
		{
			ChatTest.StartTest();
		}
	}
}
