/*
 * Passive defence view whose UpdateState fires the activate trigger on an inspector-assigned
 * Animator and does nothing when none is set.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.defence;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.defence {
    public class PassiveDefenceView : EntityView {
        [SerializeField] private Animator animator;
        private const string ACTIVATE_PARAM_NAME = "activate";
        private readonly int[] validAngles = new[] {0, 90, 180, 270};

        private void UpdateState(int state) {
            if (animator != null) {
                animator.SetTrigger(ACTIVATE_PARAM_NAME);
            }
        }
    }
}
