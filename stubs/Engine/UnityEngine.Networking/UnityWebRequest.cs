// Stand-in for UnityEngine.Networking.UnityWebRequest over System.Net.Http.HttpClient: the call runs in the
// background and its result is taken in when the operation returned by SendWebRequest is polled.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		// A certificate to accept besides those this machine trusts (the game-server stand-in's
		// self-signed one); the host sets it before the game's first request.
		public static X509Certificate2 TrustedCertificate { get; set; }

		private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
		{
			SslOptions = { RemoteCertificateValidationCallback = AcceptCertificate }
		}) { Timeout = Timeout.InfiniteTimeSpan };

		private static bool AcceptCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			return errors == SslPolicyErrors.None
				|| (TrustedCertificate != null && certificate != null && certificate.GetCertHashString() == TrustedCertificate.Thumbprint);
		}

		private static int requestsInFlight;

		// The calls sent and not yet answered: the player lets them finish between frames.
		public static int RequestsInFlight
		{
			get { return Volatile.Read(ref requestsInFlight); }
		}

		private byte[] body;
		private string contentType;
		private CancellationTokenSource cancel;
		private Task<Response> call;
		private UnityWebRequestAsyncOperation operation;
		private bool finished;
		private bool disposed;

		private sealed class Response
		{
			public long code;
			public string reason;
			public byte[] data;
			public string networkError;
		}

		public UnityWebRequest()
		{
			method = "GET";
		}

		public UnityWebRequest(string url) : this()
		{
			this.url = url;
		}

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public string url { get; set; }
		public string method { get; set; }
		public int timeout { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public string error { get; private set; }
		public long responseCode { get; private set; }
		public bool isNetworkError { get; private set; }

		public bool isHttpError
		{
			get { return responseCode >= 400; }
		}

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
		}

		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			var request = new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer() };
			request.body = formData.data;
			request.contentType = formData.headers["Content-Type"];
			return request;
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (operation != null)
			{
				throw new InvalidOperationException("UnityWebRequest has already been sent; its sending cannot be retried.");
			}
			cancel = new CancellationTokenSource();
			if (timeout > 0)
			{
				cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
			}
			Interlocked.Increment(ref requestsInFlight);
			call = Send(cancel.Token);
			operation = new UnityWebRequestAsyncOperation(this);
			return operation;
		}

		private async Task<Response> Send(CancellationToken token)
		{
			try
			{
				var message = new HttpRequestMessage(new HttpMethod(method ?? "GET"), url);
				if (body != null)
				{
					message.Content = new ByteArrayContent(body);
					if (contentType != null)
					{
						message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
					}
				}
				using (var response = await client.SendAsync(message, token).ConfigureAwait(false))
				{
					return new Response
					{
						code = (long)response.StatusCode,
						reason = response.ReasonPhrase,
						data = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false)
					};
				}
			}
			catch (OperationCanceledException)
			{
				return new Response { networkError = timeout > 0 && !disposed ? "Request timeout" : "Request aborted" };
			}
			catch (Exception e)
			{
				// Every HttpRequestException is reported as "Cannot connect to destination host",
				// including a failed name lookup, which Unity reports as "Cannot resolve
				// destination host".
				return new Response { networkError = e is HttpRequestException ? "Cannot connect to destination host" : e.Message };
			}
			finally
			{
				Interlocked.Decrement(ref requestsInFlight);
			}
		}

		// Takes in the result once the call has finished; true when it has.
		internal bool TryFinish()
		{
			if (finished)
			{
				return true;
			}
			// Until this runs after the call has finished, error, responseCode, isNetworkError and
			// the download handler's data keep their initial values, whereas Unity fills them in
			// as soon as the engine finishes the request.
			if (call == null || !call.IsCompleted)
			{
				return false;
			}
			finished = true;
			var response = call.Result;
			if (response.networkError != null)
			{
				isNetworkError = true;
				error = response.networkError;
				return true;
			}
			responseCode = response.code;
			if (downloadHandler != null)
			{
				downloadHandler.received = response.data;
			}
			if (responseCode >= 400)
			{
				error = "HTTP/1.1 " + responseCode + " " + response.reason;
			}
			return true;
		}

		public void Dispose()
		{
			disposed = true;
			cancel?.Cancel();
		}
	}
}
