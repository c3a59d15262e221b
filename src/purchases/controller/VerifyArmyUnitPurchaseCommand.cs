/*
 * Checks that army housing still has free room before a unit purchase goes ahead, and fails the
 * command when no room remains.
 */
using strange.extensions.command.impl;
using UnityEngine;
using jalnemex.strategy.services;
using jalnemex.strategy.entity.trainingCenter;

namespace jalnemex.strategy.purchases.controller
{
    public class VerifyArmyUnitPurchaseCommand : Command
	{
		[Inject]
		public UnitService UnitService { get; set; }

		[Inject]
		public TrainingCenterModel TrainingCenterModel { get; set; }

		public override void Execute( )
		{
			int maximumHousingSpace = UnitService.GetMaximumHousingSpace ();
			int takenHousingSpace = UnitService.GetBattleUnitTakenHousingSpace ();
			// With a maximum of 100, a multiplier of 1.5 and 150 taken, the remaining space is 0
			// and the command fails. With 140 taken, 10 remains and it passes.
			float remainingHousingSpace = maximumHousingSpace * TrainingCenterModel.HousingSpaceMultiplier - takenHousingSpace;
			if( remainingHousingSpace <= 0 )
			{
				Fail ();
			}
		}
	}
}
