/*
 * Declares two parameterless signals and HttpRequestCommand, the JSON-level base for simpler
 * server commands. MakeRequest records the method and asks HttpFakeData for a canned reply to that
 * method and data. When one exists, it is logged and passed to Success(JsonData) immediately.
 */
using jalnemex.strategy.strings;
using jalnemex.strategy.services;
using LitJson;
using UnityEngine;
using strange.extensions.command.impl;

namespace jalnemex.strategy.http
{
	public class HttpHandshakeUpdate : strange.extensions.signal.impl.Signal {}
	public class HttpHandshakingDone : strange.extensions.signal.impl.Signal {}

	public class HttpRequestCommand : HttpBaseRequestCommand
	{
		[Inject]
		public HttpFakeData HttpFakeData { get; set; }
		
		public override void Execute()
		{

		}

		public void MakeRequest(string httpMethod, string data, string url=null)
		{
			method = httpMethod;
			
			JsonData fakeData = HttpFakeData.Get(method, data);
			if (fakeData != null)
			{
				Debug.LogWarning(string.Concat("HttpSuccess: ", GetType().Name, ": ", data));
				Success(fakeData);
			}
		}

		/// <summary>
		/// Integer data is sent as its decimal text, so 3 becomes "3".
		/// </summary>
		public void MakeRequest(string httpMethod, int data, string url=null)
		{
			MakeRequest(httpMethod, data.ToString(), url);
		}

		public override void Failure(UnityEngine.Networking.UnityWebRequest www)
		{
			Debug.LogWarning(string.Concat("HttpFailure: ", GetType().Name, ": ", www.error));
		}

		public override void Success(UnityEngine.Networking.UnityWebRequest www)
		{
			Debug.LogWarning(string.Concat("HttpSuccess: ", GetType().Name, ": ", www.downloadHandler.text));
			
			// Parsing the body here means subclasses only need to override Success(JsonData).
			JsonData data = JsonMapper.ToObject(www.downloadHandler.text);
			
			Success(data);
		}
	}
}
