/*
 * Shortens an active Shield's remaining time by the penalty configured for its current attack
 * count. Any other state, a missing instance or a missing penalty entry leaves the time unchanged,
 * and nothing is saved here.
 */
using System.Linq;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.shield
{
	public class DecreaseShieldDurationCommand : Command
	{
		[Inject] public ShieldSetModel ShieldSetModel { get; set; }

		public override void Execute ()
		{
			var activeShield = ShieldSetModel.ShieldInstance;

            if (activeShield != null && activeShield.ShieldStateType == ShieldStateType.Shield)
		    {
                var penaltyDescription =
                    ShieldSetModel.GetShieldPenaltyDescriptionByState(activeShield.ShieldStateType);

                if (penaltyDescription != null)
				{
                    // The penalty is capped at the hours left. For example, a penalty of 5 hours
                    // with 2 hours left removes 2. An attack count outside 0..AttackMax gives a
                    // penalty of 0.
                    float activeDurationDecrease = Mathf.Min(penaltyDescription.GetPenaltyValue(activeShield.AttackCount), (float)activeShield.TimeLeft.TotalHours);

				    activeShield.RemoveShieldTime(activeDurationDecrease);
				}
            }
		}
	}
}
