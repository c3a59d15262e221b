/*
 * Keeps a list of the user interface states now open, filled from UIService popup and screen
 * events, and calls OnStateUpdated whenever the list changes. Start resets the list to None and
 * Home, then subscribes; Unload clears the list and unsubscribes, so the handlers run only between
 * the two. Every entered state is reported to Telemetry, but only the states named in the switch
 * are tracked.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.telemetry;

namespace jalnemex.strategy.missions
{
	public class Missions
	{
		[Inject]
		public TaskService TaskService { get; set; }
		
		[Inject]
		public UIService UIService { get; set; }

		[Inject] public Telemetry Telemetry { get; set; }
		public List<UserInterfaceStateType> State = new List<UserInterfaceStateType>();
		public bool Started = false;
	
		public Action OnStateUpdated;

		public void Start()
		{
			Started = true;
			// Reset runs before subscribing, so listeners see the base list before any UI event
			// arrives.
			Reset();
			UIService.PopupLoaded += HandleStateEntered;
			UIService.PopupUnloaded += HandleStateExited;
			UIService.ScreenLoaded += HandleStateEntered;
			UIService.ScreenUnloaded += HandleStateExited;
		}
	
		public void Unload()
		{
			Started = false;
			// Cleared without the None and Home entries that Reset adds, and OnStateUpdated is not
			// raised.
			State.Clear();
			UIService.PopupLoaded -= HandleStateEntered;
			UIService.PopupUnloaded -= HandleStateExited;
			UIService.ScreenLoaded -= HandleStateEntered;
			UIService.ScreenUnloaded -= HandleStateExited;
		}
	
		public void HandleStateEntered(UserInterfaceStateType state)
		{
			Telemetry.WindowOpened(state, string.Empty);
			switch(state)
			{
				case UserInterfaceStateType.Home:
				case UserInterfaceStateType.ShopMenu:
				case UserInterfaceStateType.ShopArmy:
				case UserInterfaceStateType.ShopDefence:
				case UserInterfaceStateType.ShopResource:
				case UserInterfaceStateType.ShopShield:
				case UserInterfaceStateType.ShopCurrency:
				case UserInterfaceStateType.EntityMenu:
				case UserInterfaceStateType.EntityInfo:
				case UserInterfaceStateType.EntityUpgrade:
				case UserInterfaceStateType.TrainingCenter:
				case UserInterfaceStateType.ArmyEntityInfo:
				case UserInterfaceStateType.BattleSelection:
				case UserInterfaceStateType.Battle:
				case UserInterfaceStateType.BattleEnd:
				case UserInterfaceStateType.SpeedUpTokenInventory:
				case UserInterfaceStateType.ResearchLaboratory:
				case UserInterfaceStateType.Confirmation:
				case UserInterfaceStateType.SpecialOffers:
				case UserInterfaceStateType.Missions:
				case UserInterfaceStateType.VipHome:
				case UserInterfaceStateType.VipSubscriptionPurchase:
				case UserInterfaceStateType.LayoutEdit:
				case UserInterfaceStateType.SinglePlayerBattle:
				{
					// Duplicates are ignored, so entering ShopMenu twice leaves one entry, and a
					// single exit removes it.
					if(!State.Contains(state))
					{
						State.Add(state);
						if(OnStateUpdated != null)
							OnStateUpdated();
					}
					return;
				}
			}
		}

		public void HandleStateExited(UserInterfaceStateType state)
		{
			var index = State.IndexOf(state);
			// Untracked or already removed states are ignored; exiting Home also removes the entry
			// Reset added.
			if(index == -1)
				return;
			State.RemoveAt(index);
			if(OnStateUpdated != null)
				OnStateUpdated();
		}
		
		public void Reset()
		{
			State.Clear();
			State.Add(UserInterfaceStateType.None);
			State.Add(UserInterfaceStateType.Home);

			if(OnStateUpdated != null)
				OnStateUpdated();
		}
	}
}
