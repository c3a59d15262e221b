namespace jalnemex.utility
{
    /// <summary>
    /// One request for an object by URL, handed to its listener once loading is done.
    /// </summary>
    public class ObjectResourceRequest
    {
        public string Url;
        public ObjectRequestType Type;
        public LoadingStatus Status;
        public UnityEngine.Object UnityObject;

        /// <summary>
        /// True once the object was loaded from any of the three sources; error states are false.
        /// </summary>
        public bool Success
        {
            get
            {
                return Status == LoadingStatus.LoadedFromWWW
                    || Status == LoadingStatus.LoadedFromCache
                    || Status == LoadingStatus.LoadedFromResources;
            }
        }
    }
}
