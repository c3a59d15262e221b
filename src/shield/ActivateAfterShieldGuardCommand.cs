/*
 * When the active shield instance is in Guard state, it adds that instance's own after-guard hours
 * and dispatches a save. In every other state nothing is changed and nothing is saved.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.shield
{
    public class ActivateAfterShieldGuardCommand : Command
    {
        [Inject] public ShieldSetModel ShieldSetModel { get; set; }
        [Inject] public SaveShieldSetModelSignal SaveShieldSetModelSignal { get; set; }

        public override void Execute()
        {
            var activeShield = this.ShieldSetModel.ShieldInstance;

            if(activeShield.ShieldStateType == ShieldStateType.Guard)
            {
                activeShield.AddShieldTime(activeShield.AfterShieldGuardTimeInHours);

                this.SaveShieldSetModelSignal.Dispatch();
            }
        }
    }
}
