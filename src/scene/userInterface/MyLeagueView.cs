/*
 * Switches the league window between its top, leagues and promotion screens. It hides the objects
 * of the old screen before showing the new one and remembers the choice in _state.
 */
using UnityEngine;
using jalnemex.core.persistance;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace jalnemex.strategy.scene.userInterface
{
	public class MyLeagueView : SoundView
	{
		[Header("Header")]
		[SerializeField]
		public Button CloseButton;
		[SerializeField]
		public Button BackgroundButton;
		[SerializeField]
		public Button TopAlliancesButton;
		[SerializeField]
		public Button TopPlayers;
		[SerializeField]
		public Button BackButton;
		[SerializeField]
		public Button InfoButton;
		[SerializeField]
		public Button OkButton;
		
		[Header("Panels")]
		[SerializeField]
		private GameObject TopPanel;
		[SerializeField]
		private GameObject LeaguesPanel;
		[SerializeField]
		private GameObject Promotion;
		[SerializeField]
		private GameObject PromotionBottom;

		//Data

		private MyLeagueState _state;

		public void ShowScreen(MyLeagueState state)
		{
			// Requesting the screen already shown does nothing, so the top screen is not refreshed
			// a second time.
			if (this._state == state)
			{
				return;
			}

			// _state starts at the enum's default value, so the first call hides whatever screen
			// that value names, if any.
			switch (this._state)
			{
				case MyLeagueState.Top:
					this.TopPanel.SetActive(false);
					break;
				case MyLeagueState.Leagues:
					this.LeaguesPanel.SetActive(false);
					this.BackButton.gameObject.SetActive(false);
					break;
				case MyLeagueState.Promotion:
					Promotion.SetActive(false);
					PromotionBottom.SetActive(false);
					break;
				default:
					break;
			}

			switch (state)
			{
				case MyLeagueState.Top:
					// Refreshes the league data before the panel appears; the TopPanel object must
					// carry a MyLeagueTopMediator.
					this.TopPanel.GetComponent<MyLeagueTopMediator>().Setup();
					this.TopPanel.SetActive(true);
					break;
				case MyLeagueState.Leagues:
					this.LeaguesPanel.SetActive(true);
					this.BackButton.gameObject.SetActive(true);
					break;
				case MyLeagueState.Promotion:
					Promotion.SetActive(true);
					PromotionBottom.SetActive(true);
					break;
				default:
					break;
			}

			this._state = state;
		}
	}
}
