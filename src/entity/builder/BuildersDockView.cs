/*
 * Drives the dock's Animator, setting the "isOpen" bool true only while the state is Working; with
 * no animator assigned it does nothing.
 */
using jalnemex.strategy.entity;

namespace jalnemex.strategy.entity.builder
{
	using UnityEngine;

	public class BuildersDockView : EntityView
	{
	    [SerializeField]
	    private Animator animator;    
	    
	    private const string PRODUCING_PARAM_NAME = "isOpen";
	    
	    public int EntityID;

		internal void UpdateState(BuildersDockStateType stateType)
		{
			if (animator != null)
			{
				animator.SetBool(PRODUCING_PARAM_NAME, stateType == BuildersDockStateType.Working);
			}
		}
	}
}
