/*
 * Entity view for collectors that drives an optional Animator. UpdateState sets the Animator's
 * "collecting" bool and does nothing when no Animator is assigned in the inspector.
 */
using jalnemex.strategy.currency;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.collector
{
    public class CollectorView : EntityView
    {
        [SerializeField]
        private Animator animator;

        private const string COLLECTING_PARAM_NAME = "collecting";

        internal void UpdateState(bool animate)
        {
            if (animator != null)
            {
                animator.SetBool(COLLECTING_PARAM_NAME, animate);
            }
        }
    }
}
