/*
 * Checks whether the active shield has run out and, if so, requests the next state: an expired
 * Guard goes to None, and an expired Shield goes to Guard. While time remains, or with no
 * instance, nothing is requested.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.shield
{
	public class UpdateShieldCommand : Command
	{
		[Inject] public ShieldSetModel ShieldSetModel { get; set; }

        [Inject] public ExecuteShieldStateTransitionSignal ExecuteShieldStateTransitionSignal { get; set; }

		public override void Execute ()
		{
			var activeShield = ShieldSetModel.ShieldInstance;

            if (activeShield != null && activeShield.TimeLeft.TotalHours <= 0)
		    {
                // Guard is tested before Shield, so a Shield that the second check moves to Guard
                // is not also sent to None in the same call.
                if (activeShield.ShieldStateType == ShieldStateType.Guard)
                {
                    ExecuteShieldStateTransitionSignal.Dispatch(ShieldCommandType.ToNone);
                }

                if (activeShield.ShieldStateType == ShieldStateType.Shield)
                {
                    ExecuteShieldStateTransitionSignal.Dispatch(ShieldCommandType.ToGuard);
                }
            }
		}
	}
}
