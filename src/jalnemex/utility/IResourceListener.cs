/*
 * Declares a callback that receives an ObjectResourceRequest once its loading is done.
 */
namespace jalnemex.utility {
    public interface IResourceListener {
        void OnLoadingDone(ObjectResourceRequest request);
    }
}
