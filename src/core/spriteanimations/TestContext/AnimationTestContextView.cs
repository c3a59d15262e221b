/*
 * A Unity component that creates the animation test context in Awake, passing itself as the view.
 */
using strange.extensions.injector.api;
using strange.extensions.context.impl;

namespace core.spriteanimations.TestContext
{
	public class AnimationTestContextView : ContextView
	{
        public AnimationTestContextView()
        {
        }
        
        void Awake()
        {
            context = new AnimationTestContext(this);
        }
    }
}
