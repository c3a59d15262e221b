/*
 * Counts one more attack against an active Shield, clamped to the penalty table's AttackMax. A
 * save is dispatched every time, even when there is no instance, no Shield or no penalty entry.
 */
using System.Linq;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.shield
{
    public class IncreaseShieldAttackCountCommand : Command
    { 
        [Inject] public ShieldSetModel ShieldSetModel { get; set; }
        [Inject] public SaveShieldSetModelSignal SaveShieldSetModelSignal { get; set; }

        public override void Execute()
        {
            var activeShield = ShieldSetModel.ShieldInstance;

            if (activeShield != null && activeShield.ShieldStateType == ShieldStateType.Shield)
            {
                var penaltyDescription =
                    ShieldSetModel.GetShieldPenaltyDescriptionByState(activeShield.ShieldStateType);

                if (penaltyDescription != null)
                {
                    var maxAttackCount = penaltyDescription.AttackMax;

                    // For example, MaxAttacks 3 gives AttackMax 2, so the count goes 0, 1, 2 and
                    // then stays at 2. This keeps the index used by GetPenaltyValue inside the
                    // table.
                    activeShield.AttackCount = Mathf.Min(activeShield.AttackCount + 1, maxAttackCount);
                }
            }

            this.SaveShieldSetModelSignal.Dispatch();
        }
    }
}
