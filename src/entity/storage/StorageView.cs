/*
 * Passes a storage fullness value to the animator's integer parameter when an Animator is
 * assigned.
 */
using UnityEngine;

namespace jalnemex.strategy.entity.storage
{
    public class StorageView : EntityView
    {
        [SerializeField]
        private Animator animator;

        public int ID;

        public int MaxValue;

        /// <summary>
        /// Must match the parameter name in the Animator Controller.
        /// </summary>
        private const string FULLNESS_PARAM_NAME = "fullnessNormalized";

        internal void UpdateNormalizedAmount(int fullnessNormalized)
        {
            if (animator != null)
            {
                animator.SetInteger(FULLNESS_PARAM_NAME, fullnessNormalized);
            }
        }
    } // class StorageView
}
