namespace jalnemex.strategy.animation
{
    public interface IAnimationHostObject
    {
        //should not be called in SetState
        void Play();

        //should not be called in SetState
        void Update();

        /// <summary>
        /// Returns whether disposal succeeded.
        /// </summary>
        bool Dispose();
    }
}
