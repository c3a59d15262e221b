/*
 * Opens the speed-up token inventory and keeps its target description current. ShowView composes a
 * fresh description with zero delta, shows the UI and activates speed-up special offers. Each
 * UpdateSpeedUpTokenTargetData signal recomposes with isUpdate set, so the delta accumulates.
 */
using System.Timers;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.specialOffers;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.speedUpToken
{
	public class SpeedUpTokenInvetoryController
	{
		[Inject]
		public UIControllerNew UIController { get; set; }

		[Inject]
		public SpeedUpInventoryViewComposer SpeedUpInventoryViewComposer { get; set; }

		[Inject]
		public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }

		[Inject]
		public UpdateSpeedUpTokenTargetData UpdateSpeedUpTokenTargetData { get; set; }
		
		[Inject]
		public SpecialOffersService SpecialOffersService { get; set; }

		[PostConstruct]
		public void Initialize()
		{
			UpdateSpeedUpTokenTargetData.AddListener(UpdateViewData);
		}

		/// <summary>
		/// Removes the listener added in Initialize, so the signal stops calling this controller.
		/// </summary>
		public void RemoveBindings()
		{
			UpdateSpeedUpTokenTargetData.RemoveListener(UpdateViewData);
		}

		public void ShowView()
		{
			SpeedUpTokenSetModel.TargetDescription = SpeedUpInventoryViewComposer.ComposeTarget(SpeedUpTokenSetModel.Target);
			UIController.Show(UserInterfaceStateType.SpeedUpTokenInventory);
			SpecialOffersService.ActivateType(SpecialOfferType.Speedup);
		}

		public void UpdateViewData()
		{
			SpeedUpTokenSetModel.TargetDescription = SpeedUpInventoryViewComposer.ComposeTarget(SpeedUpTokenSetModel.Target, true);
		}
	}
}
