/*
 * Fetches an image with an HTTP GET, decodes it into a texture and reports the outcome through an
 * ObjectResourceRequest, all inside a coroutine. Both public methods build the request in the
 * LoadingFromWWW state; DownloadTexture then sets Status to loaded or error, stores the texture
 * only on success, and finally calls the caller's callback.
 */
using System;
using System.Collections;
using jalnemex.strategy;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.utility
{
    /// <summary>
    /// Downloads images by URL into textures, run as coroutines on the coroutine runner.
    /// </summary>
    public class ImageDownloader
    {
        /// <summary>
        /// Must be injected before either public method is called, since both start their coroutine
        /// on it.
        /// </summary>
        [Inject] public ICoroutineRunner CoroutineRunner { get; set; }

        /// <summary>
        /// Downloads the texture and hands the request, successful or not, to the listener.
        /// </summary>
        public void LoadTexture(string url, IResourceListener listener)
        {
            var request = new ObjectResourceRequest
            {
                Url = url,
                Type = ObjectRequestType.Texture2D,
                Status = LoadingStatus.LoadingFromWWW
            };
            CoroutineRunner.StartCoroutine(DownloadTexture(request, delegate
            {
                listener.OnLoadingDone(request);
            }));
        }

        /// <summary>
        /// Downloads the image and calls back with a sprite of the whole texture, or false and
        /// null when the download fails.
        /// </summary>
        public void Download(string url, Action<bool, Sprite> callback)
        {
            var request = new ObjectResourceRequest
            {
                Url = url,
                Type = ObjectRequestType.Texture2D,
                Status = LoadingStatus.LoadingFromWWW
            };
            CoroutineRunner.StartCoroutine(DownloadTexture(request, delegate
            {
                var texture = request.UnityObject as Texture2D;
                if (!request.Success || texture == null)
                {
                    callback(false, null);
                    return;
                }
                // The rect spans the whole texture and the pivot is its centre in normalized
                // units; a 256 by 128 texture gives the rect (0, 0, 256, 128).
                var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                callback(true, sprite);
            }));
        }

        private IEnumerator DownloadTexture(ObjectResourceRequest request, Action done)
        {
            using (var www = new UnityWebRequest(request.Url, "GET"))
            {
                www.downloadHandler = new DownloadHandlerBuffer();
                yield return www.SendWebRequest();

                // An HTTP error status such as 404 fails just like a network error, so no decoding
                // is tried.
                if (!www.isNetworkError && !www.isHttpError)
                {
                    // LoadImage resizes the texture to the decoded image's size, so the 2 by 2
                    // size does not limit the result.
                    var texture = new Texture2D(2, 2);
                    if (texture.LoadImage(www.downloadHandler.data))
                    {
                        request.UnityObject = texture;
                        request.Status = LoadingStatus.LoadedFromWWW;
                    }
                    else
                    {
                        request.Status = LoadingStatus.ErrorFromWWW;
                    }
                }
                else
                {
                    request.Status = LoadingStatus.ErrorFromWWW;
                }
            }
            // The callback runs after the using block has disposed the web request, and for
            // failures as well as successes.
            done();
        }
    }
}
