/*
 * Switches a training center's producing animation on or off through an Animator bool parameter.
 */
using UnityEngine;

namespace jalnemex.strategy.entity.trainingCenter
{
    public class TrainingCenterView : EntityView
    {
        [SerializeField]
        Animator _animator;

        const string PRODUCING_STRING = "producing";

        #region Public function
        /// <summary>
        /// Sets the animation of current view. It could be active or deactive.
        /// </summary>
        public void SetWorking(bool state)
        {
            // Skipped when no Animator is assigned or its GameObject is inactive.
            if (_animator != null && _animator.gameObject.activeSelf)
            {
                // SetBool runs only if the controller defines a parameter named producing, so
                // controllers without it are left untouched.
                for (int i = 0; i < _animator.parameters.Length; i++)
                {
                    AnimatorControllerParameter parameter = _animator.parameters[i];                  
                    if (parameter.name == PRODUCING_STRING && _animator != null)
                    {
                        _animator.SetBool(PRODUCING_STRING, state);
                    }
                }

            }
        }
        #endregion

    }      // TrainingCenterView
}
