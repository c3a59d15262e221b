/*
 * Runs the laboratory animation from its state. The Animator bool "producing" is true only while
 * the state is Researching and false in every other state. When no animator is assigned in the
 * inspector, the update is skipped.
 */
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
    public class LaboratoryView : EntityView
    {
        #region Constants

        private const string PRODUCING_PARAM_NAME = "producing";

        #endregion

        #region Animation Parameters

        [SerializeField] private Animator animator;

        #endregion

        internal void UpdateState(LaboratoryStateType stateType)
        {
            if (this.animator != null)
            {
                this.animator.SetBool(PRODUCING_PARAM_NAME, stateType == LaboratoryStateType.Researching);
            }
        }
    }
}
