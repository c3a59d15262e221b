/*
 * Wraps an Animator and reports that it has finished once layer 0's current state reaches a
 * normalized time of 1 or more, meaning one full play. Update and Play do nothing.
 */
using UnityEngine;

namespace jalnemex.strategy.animation
{
	public class AnimatorAnimationHost : IAnimationHostObject
	{
	    public Animator Animator;
        
        public void Update()
        {
            
        }

        public bool Dispose()
        {
            return Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
        }
        
        public void Play()
        {
            
        }
	}
}
