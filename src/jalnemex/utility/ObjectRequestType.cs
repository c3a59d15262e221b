/*
 * Kinds of object a resource request can load; None, value 0, is the default.
 */
namespace jalnemex.utility {
    public enum ObjectRequestType {
        None,
        Texture2D,
        AssetBundleObject,
        AudioClip,
        AudioClipCompressed
    }
}
