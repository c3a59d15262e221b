/*
 * Fetches the player's contracts with "get_contracts". If the reply has a "Contracts" key, the
 * whole Contracts repository is replaced with the deserialised entries; without that key the
 * repository keeps its contents. In both cases FakeData.PostLoad runs and
 * HttpService.NextHandshakeRequest advances. A failure logs the error and calls ConnectionLost.
 */
using jalnemex.core.extensions;
using jalnemex.core.repositories;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.contracts.model.serialization;
using jalnemex.strategy.services;
using LitJson;
using strange.extensions.signal.impl;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	public class HttpGetContractsCommand : HttpBaseRequestCommand
	{
		[Inject] public HttpService HttpService { get; set; }
		[Inject] public ICrudRepository<Contract> Contracts { get; set; }
		[Inject] public FakeData FakeData	{ get; set; }

		public override void Execute()
		{
			method = "get_contracts";

			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpGetContractsCommand: " + www.error);
			ConnectionLost();
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpGetContractsCommand: " + www.downloadHandler.text);

			var serializer = new ContractSerializer();
			var jsonData = JsonMapper.ToObject(www.downloadHandler.text);

			if(jsonData.Keys.Contains("Contracts"))
			{
				// The repository is cleared only when the key exists, so an empty array empties it
				// and a missing key leaves it as it was.
				Contracts.Clear();
				var contractsData = jsonData["Contracts"];

				for(int i = 0; i < contractsData.Count; ++i)
				{
					var contractData = contractsData[i];
					Contracts.Add(serializer.Deserialize(contractData));
				}
			}

			// Runs after the contracts are stored, and before the next handshake step is
			// requested.
			FakeData.PostLoad();
			HttpService.NextHandshakeRequest();
		}
	}
}
