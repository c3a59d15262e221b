namespace jalnemex.strategy
{
    //Classes that have weird crash as result of start/awake ordering can rename awake to initialize and explicitly call that function when needed
    public interface IInitializable
    {
        /// <summary>
        /// Call this explicitly when the order of Awake and Start is not reliable.
        /// </summary>
        void Initialize();
    }
}
