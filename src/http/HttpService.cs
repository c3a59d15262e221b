/*
 * Coordinates HTTP traffic along two paths. Outbound, a method name either goes into the
 * deduplicated queue through Request, which Update flushes while Connected, or straight to
 * Translate, which maps it to its request signal. Emit sends an actual POST using a pooled
 * HttpRequest. Inbound, HandleRequestSuccess parses the reply and calls the callbacks registered
 * with On for that method, and every finished, failed or cancelled request returns to the pool.
 * Connect and Handshake step through handshakeMethods one per NextHandshakeRequest call, then set
 * the state to Connected and start the Tick loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using jalnemex.strategy.config;
using jalnemex.strategy.vip;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.http
{
    public class HttpService
    {
        [Inject]
        public HttpHandshakingDone HttpHandshakingDone
        {
            get;
            set;
        }
        [Inject]
        public HttpHandshakeUpdate HttpHandshakeUpdate
        {
            get;
            set;
        }
        [Inject]
        public Config Config
        {
            get;
            set;
        }
        [Inject]
        public PlayerProfileModel PlayerProfileModel
        {
            get;
            set;
        }
        [Inject]
        public ApplicationModel ApplicationModel
        {
            get;
            set;
        }
        [Inject]
        public HttpModel HttpModel
        {
            get;
            set;
        }
        [Inject]
        public ICoroutineRunner CoroutineRunner
        {
            get;
            set;
        }
        [Inject]
        public HttpUpdateHomesiteSignal HttpUpdateHomesiteSignal
        {
            get;
            set;
        }
        [Inject]
        public HttpUpdatePlayerProfileSignal HttpUpdatePlayerProfileSignal
        {
			get;
			set;
		}
		[Inject]
		public HttpGetPlayerProfileSignal HttpGetPlayerProfileSignal
        {
			get;
			set;
		}
		[Inject]
		public HttpLoginEmail HttpLoginEmail
        {
			get;
			set;
		}
		[Inject]
		public HttpRegister HttpRegister
        {
			get;
			set;
		}
		[Inject]
		public HttpUpdateAccount HttpUpdateAccount
        {
			get;
			set;
		}
		[Inject]
		public HttpLogout HttpLogout
        {
			get;
			set;
		}
		[Inject]
		public HttpBattleResultSignal HttpBattleResultSignal
        {
			get;
			set;
		}
		[Inject]
		public HttpGetDefencesSignal HttpGetDefencesSignal
        {
			get;
			set;
		}
		[Inject]
		public HttpTelemetrySignal HttpTelemetrySignal
        {
			get;
			set;
		}
		[Inject]
		public HttpLinkEmailSignal HttpLinkEmailSignal
        {
			get;
			set;
		}
		[Inject]
		public HttpSpecialOffersSignal HttpSpecialOffersSignal
        {
			get;
			set;
		}
		[Inject]
		public HttpUpdateResearch HttpUpdateResearch
        {
			get;
			set;
		}
		[Inject]
		public HttpForgotPassword HttpForgotPassword
        {
			get;
			set;
		}
		[Inject]
		public HttpPing HttpPing
        {
			get;
			set;
		}
		[Inject]
		public HttpUpdateDefaultLayout HttpUpdateDefaultLayout
        {
			get;
			set;
		}
		[Inject]
		public HttpLoginSignal HttpLoginSignal
        {
			get;
			set;
		}
		[Inject]
		public HttpResetProfile HttpResetProfile
        {
			get;
			set;
		}
		[Inject]
		public HttpUpdateArmy HttpUpdateArmy
        {
			get;
			set;
		}
        [Inject]
        public HttpUpdateSinglePlayer HttpUpdateSinglePlayer
        {
			get;
			set;
		}
		[Inject]
		public HttpGetContracts HttpGetContracts
        {
			get;
			set;
		}
		[Inject]
		public HttpUpdateContracts HttpUpdateContracts
        {
			get;
			set;
		}
		[Inject]
		public HttpUpdateCollectors HttpUpdateCollectors
        {
			get;
			set;
		}
		[Inject]
		public HttpGetPlayer HttpGetPlayer
        {
			get;
			set;
		}
		[Inject]
		public HttpUpdatePlayer HttpUpdatePlayer
        {
			get;
			set;
		}
		[Inject]
		public controller.HttpUpdateVipSignal HttpUpdateVipSignal
        {
			get;
			set;
		}
		[Inject]
		public HttpContext HttpContext
        {
			get;
			set;
		}

		/// <summary>
		/// Callbacks per method name, kept in registration order; On and Off edit it, and
		/// HandleRequestSuccess reads it.
		/// </summary>
		private Dictionary<string, List<Action<JsonData>>> methods = new Dictionary<string, List<Action<JsonData>>>();
        /// <summary>
        /// Requests handed back by the Handle* methods and reused by Emit, so a new instance is
        /// created only when the pool is empty.
        /// </summary>
        private Stack<HttpRequest> requestsPool = new Stack<HttpRequest>();
        /// <summary>
        /// Pending methods, at most one entry per name, flushed by Update only while Connected.
        /// </summary>
        private List<HttpRequestType> cachedRequests = new List<HttpRequestType>();

        private List<string> handshakeRequests;
        /// <summary>
        /// Number of handshake methods already sent; GetHandshakeProgress reads it.
        /// </summary>
        private int handshakeIndex = 0;
        /// <summary>
        /// Makes Start start the Tick coroutine only once.
        /// </summary>
        private bool tickStarted = false;
        /// <summary>
        /// Translated in this order, one per NextHandshakeRequest call.
        /// </summary>
        private readonly string[] handshakeMethods =
        {
            "special_offers",
            "get_player",
            "get_player_profile"
        };


        /// <summary>
        /// Translated at once by HandleBlur instead of waiting for the next tick.
        /// </summary>
        private readonly string[] blurMethods =
        {
            "update_contracts",
            "update_army",
            "update_research"
        };

        /// <summary>
        /// Resetting the index makes a reconnect start the handshake over. Without a player ID the
        /// login signal is dispatched instead, and the state stays Connecting.
        /// </summary>
        public void Connect ()
		{
            handshakeIndex = 0;
            HttpModel.State = HttpState.Connecting;
            if (string.IsNullOrEmpty(PlayerProfileModel.ID))
            {
                HttpLoginSignal.Dispatch();
                return;
            }
            Handshake();
		}

        public void Handshake()
        {
            // Clearing the lock here is the only place Translate is reopened after ResetProfile.
            HttpModel.ResetLocked = false;
            HttpModel.State = HttpState.Handshaking;
            NextHandshakeRequest();
        }

        /// <summary>
        /// Each call advances a single step, so the next handshake method goes out only when this
        /// is called again. The call made after the last method has been sent finishes the
        /// handshake.
        /// </summary>
        public void NextHandshakeRequest()
        {
            if (handshakeIndex < handshakeMethods.Length)
            {
                // The post-increment makes the index count methods already sent, and progress is
                // computed from that count.
                string method = handshakeMethods[handshakeIndex ++];
                Translate(method);
                HttpHandshakeUpdate.Dispatch();
            }
            else
            {
                HandleHandshakingDone();
            }
        }

        private void HandleHandshakingDone()
        {
            // Set before anything is queued, because Update flushes the queue only in the
            // Connected state; get_defences therefore goes out on the first tick.
            HttpModel.State = HttpState.Connected;
            // The raids on this base since the last start come with the first update.
            Request("get_defences");
            Start();
            HttpHandshakingDone.Dispatch();
        }

        /// <summary>
        /// Example with three methods: after two sends it returns 1/3 × 2 ≈ 0.67, and after the
        /// third it returns 1.0.
        /// </summary>
        public float GetHandshakeProgress()
        {
            return 1f/ handshakeMethods.Length * handshakeIndex;
        }

        /// <summary>
        /// When Connected, the three save methods are translated immediately, then an Update
        /// flushes whatever is queued and may ping. In any other state the call does nothing.
        /// </summary>
        public void HandleBlur()
        {
            if (HttpModel.State == HttpState.Connected)
            {
                for (int i = 0; i < blurMethods.Length; ++i)
                {
                    Translate(blurMethods[i]);
                }
                Update();
            }
        }

        /// <summary>
        /// Repeated calls, one per completed handshake, never start a second loop.
        /// </summary>
        public void Start()
        {
            if (tickStarted)
            {
                return;
            }
            tickStarted = true;
            CoroutineRunner.StartCoroutine(Tick());
        }

		/// <summary>
		/// Runs for the life of the runner, waiting UpdateInterval seconds between rounds. While
		/// BlockUpdate is set, Update is skipped entirely, so the ping counter does not advance
		/// either.
		/// </summary>
		public IEnumerator Tick ()
        {
			while (true)
            {
				yield return new WaitForSeconds ((float)Config.Network.UpdateInterval);
                if (Config.Network.BlockUpdate)
                {
                    continue;
                }
                Update();
            }
		}

        /// <summary>
        /// A second call while locked does nothing. Locking drops queued methods, and Translate
        /// ignores everything until Handshake unlocks it.
        /// </summary>
        public void ResetProfile()
        {
            if (HttpModel.ResetLocked)
            {
                return;
            }
            
            HttpModel.ResetLocked = true;
            cachedRequests.Clear();
            HttpResetProfile.Dispatch();
        }

        /// <summary>
        /// Example: with UpdateInterval 5 and PingWaitTime 30, the counter reaches 30 on the sixth
        /// call, which sends a ping and resets it to 0.
        /// </summary>
        public void Update()
        {
            // The counter grows even when not Connected, so the first Connected update after a
            // long gap pings at once. Calls coming from HandleBlur count too.
            HttpModel.CurrentPingWaitTime += Config.Network.UpdateInterval;
            if (HttpModel.State == HttpState.Connected)
            {
                for (int i = 0; i < cachedRequests.Count; ++ i)
                {
                    var request = cachedRequests[i];
                    Translate(request);
                }
                // Cleared only after every entry has been translated. While not Connected the
                // queue is kept untouched.
                cachedRequests.Clear();
                if (HttpModel.CurrentPingWaitTime >= Config.Network.PingWaitTime)
                {
                    Translate("ping");
                    HttpModel.CurrentPingWaitTime = 0;
                }
            }
        }

        /// <summary>
        /// A method already waiting is not queued a second time, so many requests between ticks
        /// produce one dispatch.
        /// </summary>
        public void Request(string method)
        {
            for (int i = 0; i < cachedRequests.Count; ++ i)
            {
                HttpRequestType r = cachedRequests[i];
                if (r.Method == method)
                {
                    return;
                }
            }
            var request = new HttpRequestType
            {
                Method = method
            };
            cachedRequests.Add(request);
        }

        public void Translate(HttpRequestType request)
        {
            // While a profile reset is locked, the request is discarded, not deferred.
            if (HttpModel.ResetLocked)
            {
                return;
            }

            switch (request.Method)
            {
                // Names with no case, such as a misspelt method, are ignored silently.
                default:
                    break;
                case "update_player_profile":
                    HttpUpdatePlayerProfileSignal.Dispatch();
                    break;
                case "update_homesite":
                    HttpUpdateHomesiteSignal.Dispatch();
                    break;
                case "get_player_profile":
                    HttpGetPlayerProfileSignal.Dispatch();
                    break;
                case "ping":
                    HttpPing.Dispatch();
                    break;
                case "get_defences":
                    HttpGetDefencesSignal.Dispatch();
                    break;
                case "battle_result":
                    HttpBattleResultSignal.Dispatch();
                    break;
                case "telemetry":
                    HttpTelemetrySignal.Dispatch();
                    break;
                case "link_email":
                    HttpLinkEmailSignal.Dispatch();
                    break;
                case "special_offers":
                    HttpSpecialOffersSignal.Dispatch();
                    break;
                case "update_research":
                    HttpUpdateResearch.Dispatch();
                    break;
                case "forgot_password":
                    HttpForgotPassword.Dispatch();
                    break;
                case "login_email":
                    HttpLoginEmail.Dispatch();
                    break;
                case "register":
                    HttpRegister.Dispatch();
                    break;
                case "update_account":
                    HttpUpdateAccount.Dispatch();
                    break;
                case "logout":
                    HttpLogout.Dispatch();
                    break;
                case "update_default_layout":
                    HttpUpdateDefaultLayout.Dispatch();
                    break;
                case "update_army":
                    HttpUpdateArmy.Dispatch();
                    break;
                case "update_single_player":
                    HttpUpdateSinglePlayer.Dispatch();
                    break;
                case "get_contracts":
                    HttpGetContracts.Dispatch();
                    break;
                case "update_contracts":
                    HttpUpdateContracts.Dispatch();
                    break;
                case "update_collectors":
                    HttpUpdateCollectors.Dispatch();
                    break;
                case "get_player":
                    HttpGetPlayer.Dispatch();
                    break;
                case "update_player":
                    HttpUpdatePlayer.Dispatch();
                    break;
                case "update_vip":
                    HttpUpdateVipSignal.Dispatch();
                    break;
            }
        }

        public void Translate(string method)
        {
            Translate(new HttpRequestType
            {
                Method = method
            });
        }

        /// <summary>
        /// The same callback added twice is stored twice and is then invoked twice per reply.
        /// </summary>
        public void On (string method, Action<JsonData> callback)
        {
            if (methods.ContainsKey(method))
            {
                List<Action<JsonData>> methodList = methods[method];
                methodList.Add(callback);
            }
            else
            {
                List<Action<JsonData>> methodList = new List<Action<JsonData>>();
                methodList.Add(callback);
                methods[method] = methodList;
            }
        }

        /// <summary>
        /// Removes only the first matching entry; an unknown method or callback is ignored.
        /// </summary>
        public void Off(string method, Action<JsonData> callback)
        {
            if(!methods.ContainsKey(method))
            {
                return;
            }

            var callbackList = methods[method];

            int indexCallback = callbackList.IndexOf(callback);

            if (indexCallback == -1)
            {
                return;
            }

            callbackList.RemoveAt(indexCallback);
        }

        /// <summary>
        /// data and url may be null; HttpRequest.Send then leaves out the Data field and uses the
        /// Profile server.
        /// </summary>
        public void Emit (string method, string data = null, string url = null)
        {
            HttpRequest request;
            if (requestsPool.Count > 0)
            {
                request = requestsPool.Pop();
            }
            else
            {
                request = new HttpRequest();
                // Context is set only at creation; pooled instances keep the one they already
                // have.
                request.Context = HttpContext;
            }

            request.Send(method, data, url);
        }

        /// <summary>
        /// Without callbacks for the method, the body is not parsed at all. Callbacks receive the
        /// same JsonData instance, in the order they were registered.
        /// </summary>
        public void HandleRequestSuccess(HttpRequest request)
        {
            if (methods.ContainsKey(request.Method))
            {
                Debug.LogWarning (request.Method + ": " + request.Payload.downloadHandler.text);
                JsonData data = JsonMapper.ToObject(request.Payload.downloadHandler.text);

                List<Action<JsonData>> methodList = methods[request.Method];

                for (int i = 0; i < methodList.Count; ++i)
                {
                    Action<JsonData> callback = methodList[i];
                    callback.Invoke(data);
                }
            }
            // Returned to the pool whether or not any callbacks ran.
            requestsPool.Push(request);
        }

        /// <summary>
        /// A failure only recycles the request; no callback registered with On is called.
        /// </summary>
        public void HandleRequestFailure(HttpRequest request)
        {
            requestsPool.Push(request);
        }

        public void HandleRequestCancel(HttpRequest request)
        {
            requestsPool.Push(request);
        }
    }
}
