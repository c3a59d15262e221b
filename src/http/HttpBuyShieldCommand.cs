/*
 * Sends the shield type currently selected in ShieldSetModel to the server as the "buy_shield"
 * method. The reply is only logged, on success or on failure, and no model state changes here.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.strings;
using jalnemex.strategy.shield;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	public class HttpBuyShieldCommand : HttpBaseRequestCommand
	{
		[Inject] public ShieldSetModel ShieldSetModel { get; set; }

		public override void Execute()
		{
			// The method name and the ShieldType field are both set before MakeRequest, which is
			// the call that sends them.
			method = "buy_shield";      

			string shieldType = ShieldSetModel.SelectedShieldType.ToString();
			AddField("ShieldType", shieldType);

			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpBuyShieldCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpBuyShieldCommand: " + www.downloadHandler.text);
		}
	}
}
