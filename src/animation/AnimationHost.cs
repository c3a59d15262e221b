/*
 * Holds an animation object with its ID, path and pooled Unity object. Play and Update pass
 * straight to the animation object, which must be set. Dispose reads true when there is no
 * animation object or when its own Dispose returns true.
 */
using jalnemex.core.pools;

namespace jalnemex.strategy.animation
{
    public class AnimationHost
    {
        public int ID;

        public string Path;

        public PooledUnityObject PooledUnityObject;

        public IAnimationHostObject AnimationHostObject;

        public bool Dispose
        {
            get { return AnimationHostObject == null || AnimationHostObject.Dispose(); }
        }

        public void Play()
        {
            AnimationHostObject.Play();
        }

        public void Update()
        {
            AnimationHostObject.Update();
        }
    }
}
