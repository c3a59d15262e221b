/*
 * Load stages for each source (WWW, cache, resources): in progress, loaded or error; None is 0 and
 * the default.
 */
namespace jalnemex.utility {
    public enum LoadingStatus {
        None,
        LoadingFromWWW,
        LoadedFromWWW,
        LoadingFromCache,
        LoadedFromCache,
        LoadingFromResources,
        LoadedFromResources,
        ErrorFromWWW,
        ErrorFromResources,
        ErrorFromCache
    }
}
