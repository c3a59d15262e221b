/*
 * Fetches special offers. On success, each entry of the reply's SpecialOffers array goes to
 * SpecialOffersService.AddOffer, and PingTime is set to now plus Config.General.SpecialOffersPing
 * minutes. HttpService.NextHandshakeRequest then continues the sequence. A failure calls
 * ConnectionLost instead, so the handshake chain does not advance from here.
 */
using System;
using jalnemex.strategy.config;
using jalnemex.strategy.specialOffers;
using JetBrains.Annotations;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine.Networking;
using UnityEngine.Rendering;

namespace jalnemex.strategy.http
{
	/// <summary> Used to kick off handshakes and check Special Offers </summary>
	public class HttpSpecialOffersCommand : HttpBaseRequestCommand
	{
		[Inject] public SpecialOffersModel SpecialOffers { get; set; }
		[Inject] public SpecialOffersService SpecialOffersService { get; set; }
		[Inject] public HttpService HttpService { get; set; }
		[Inject] public Config Config { get; set; }

		public override void Execute()
		{
			method = "special_offers";
			
			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			UnityEngine.Debug.LogWarning("HttpFailure: HttpSpecialOffersCommand: " + www.error);
			ConnectionLost();
		}

		public override void Success(UnityWebRequest www)
		{
			UnityEngine.Debug.LogWarning("HttpSuccess: HttpSpecialOffersCommand: " + www.downloadHandler.text);

			JsonData jsonData = JsonMapper.ToObject(www.downloadHandler.text);
			JsonData listOfOffers = jsonData["SpecialOffers"];

            for (int i = 0; i < listOfOffers.Count; i++) {
                SpecialOffersService.AddOffer(listOfOffers[i]);
            }

			// For example, a SpecialOffersPing of 30 evaluated at 12:00 local time gives a
			// PingTime of 12:30.
			SpecialOffers.PingTime = DateTime.Now.AddMinutes(Config.General.SpecialOffersPing);
			HttpService.NextHandshakeRequest();
		}
	}
}
