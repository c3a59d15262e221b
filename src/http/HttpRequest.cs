/*
 * Carries out one POST call and is reused from HttpService's pool. Send builds the form and starts
 * the Request coroutine on the context's runner. Request makes up to two attempts and reports the
 * outcome to HttpService, which puts the instance back in the pool. CancelRequest stops it early.
 */
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
    public class HttpRequest
    {
        public const string Key_Method = "Method";
        public const string Key_PlayerId = "PlayerId";
        public const string Key_Validation = "Validation";
        public const string Key_Data = "Data";

        public UnityWebRequest Payload;
        public HttpContext Context;
        public string Method;

        private WWWForm requestData;
        private IEnumerator coroutine;

        public HttpRequest()
        {
        }

        /// <summary>
        /// The form is rebuilt on every call, so a pooled instance never carries fields over from
        /// its previous method.
        /// </summary>
        public void Send(string method, string data, string url = null)
        {
            this.Method = method;

            // With no url given, the request goes to the Profile server.
            if (url == null)
            {
                url = Context.HttpModel.Servers.Profile;
            }

            requestData = new WWWForm();
            requestData.AddField(Key_Method, method);

            // Only the Global server is sent no PlayerId; every other server receives the profile
            // ID.
            if (url != Context.HttpModel.Servers.Global)
            {
                requestData.AddField(Key_PlayerId, Context.PlayerProfileModel.ID);
            }

            if(data != null)
            {
                requestData.AddField(Key_Data, data);
            }
            // The validation token is always added, whatever the method and server.
            requestData.AddField(Key_Validation, HttpModel.Validation);

            coroutine = Request(url);
            Context.CoroutineRunner.StartCoroutine(coroutine);
        }

        public IEnumerator Request(string url)
        {
            Payload = null;
            // Two attempts: retries is 2 on the first and 1 on the second. Each attempt builds a
            // fresh UnityWebRequest, and the first success stops the loop.
            for (int retries = 2; retries > 0; retries --)
            {
                Payload = UnityWebRequest.Post(url, requestData);
                yield return Payload.SendWebRequest();
                if (!Payload.isNetworkError && !Payload.isHttpError)
                {
                    Context.HttpService.HandleRequestSuccess(this);
                    yield break;
                }
            }

            // Reached only after both attempts failed; the error logged is the one from the last
            // attempt.
            Debug.LogError(string.Format("{0}: {1}", Method, Payload.error));
            Context.HttpService.HandleRequestFailure(this);
        }

        /// <summary>
        /// The service callback pushes this instance back into the pool, and the fields are cleared
        /// afterwards so the next Send starts clean.
        /// </summary>
        public void CancelRequest()
        {
            Payload.Dispose();
            Context.CoroutineRunner.StopCoroutine(coroutine);
            Context.HttpService.HandleRequestCancel(this);
            Payload = null;
            coroutine = null;
        }
    }
}
