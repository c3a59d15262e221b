/*
 * Base class for server calls made as StrangeIoC commands. A subclass sets method and adds its
 * fields, then calls MakeRequest. MakeRequest adds the method name, the player ID and a validation
 * field, and starts a coroutine that POSTs the form. The command retains itself while the
 * coroutine runs and is released on success, on final failure or on cancel. Results come back
 * through the Success and Failure overrides.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.Networking;

using jalnemex.strategy.services;
using jalnemex.strategy.scene.loading;

using LitJson;

using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http
{

    public abstract class HttpBaseRequestCommand : Command
    {
        public string method;
        private UnityWebRequest www;
        private IEnumerator coroutine;

        [Inject]
        public HttpModel HttpModel { get; set; }

        [Inject]
        public PlayerProfileModel PlayerProfileModel { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        [Inject]
        public ShowConnectionLostSignal ShowConnectionLostSignal { get; set; }

        public abstract void Success(UnityWebRequest www);

        public abstract void Failure(UnityWebRequest www);

        /// <summary>
        /// Form that every AddField call writes into; it is sent as the POST body.
        /// </summary>
        protected WWWForm RequestData = new WWWForm();


        public virtual void MakeRequest(string url=null)
        {
            // Without an explicit url, the profile server is used.
            if (url == null)
            {
                url = HttpModel.Servers.Profile;
            }

            Debug.LogWarning("Request: " + method);
            AddField("Method", method);

            // Every server except the global one also receives the player's ID.
            if (url != HttpModel.Servers.Global)
            {
                AddField("PlayerID", PlayerProfileModel.ID);
            }

            // adding static validation string to POST fields
            AddField("validation", "jalnemex");

            // An empty server address sends nothing and falls back to EmptyMethod.
            if (url.Length > 0)
            {
                // Retain keeps the command alive after Execute returns, until the coroutine or
                // CancelRequest calls Release.
                Retain();
                coroutine = HttpRequest(url);
                CoroutineRunner.StartCoroutine(coroutine);
            }
            else
                EmptyMethod();

        }

        public virtual void CancelRequest()
        {
            www.Dispose();
            CoroutineRunner.StopCoroutine(coroutine);
            www = null;
            coroutine = null;
            Release();
        }

        public IEnumerator HttpRequest(string url)
        {
            www = null;
            // At most two attempts are made: a network or HTTP error on the first triggers one
            // retry, and Failure sees only the last request.
            int retries = 2;
            while (retries > 0)
            {
                retries--;

                www = UnityWebRequest.Post(url, RequestData);

                yield return www.SendWebRequest();

                if (!(www.isNetworkError || www.isHttpError))
                {
                    Success(www);
                    Release();
                    yield break;
                }
            }
            Failure(www);
            Release();
        }

        public void ConnectionLost()
        {
            ShowConnectionLostSignal.Dispatch();
        }

        public virtual void Success(JsonData data)
        {

        }

        public virtual void EmptyMethod()
        {
            Debug.LogWarning("HttpRequestCommand::Empty method");
        }

        public void AddField(string fieldName, string value)
        {
            RequestData.AddField(fieldName, value);
        }

        public void AddField(string fieldName, int value)
        {
            RequestData.AddField(fieldName, value);
        }

        /// <summary>
        /// Bools are sent as 1 or 0.
        /// </summary>
        public void AddField(string fieldName, bool value)
        {
            RequestData.AddField(fieldName, value ? 1 : 0);
        }

    }
}
