/*
 * Sends every contract in the repository as a JSON array in the Contracts field of an
 * update_contracts request. AddContracts runs before MakeRequest so the field is in place when the
 * request is made. The reply is only logged.
 */
using System.Text;
using jalnemex.core.repositories;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.contracts.model.serialization;
using jalnemex.strategy.http;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	/// <summary> Contracts model synchronisation
	/// Receiving server sees that data has been updated with timestamp
	/// and reply is made in next handshake saying the latest data </summary>
	public class HttpUpdateContractsCommand : HttpBaseRequestCommand
	{
		[Inject] public ICrudRepository<Contract> Contracts { get; set; }

		public override void Execute()
		{
			method = "update_contracts";

			AddContracts();

			MakeRequest();
		}

		/// <summary>
		/// Each contract is serialized by ContractSerializer into a reused JsonData, which is
		/// cleared first and then appended to the writer. With no contracts the field is an empty
		/// array, [].
		/// </summary>
		private void AddContracts()
		{
			var stringBuilder = new StringBuilder();
			var jsonWriter = new JsonWriter(stringBuilder);
			
			jsonWriter.WriteArrayStart();
			
			var data = new JsonData();
			var serializer = new ContractSerializer();
			var contracts = Contracts;

			for (var i = 0; i < contracts.Count(); i++)
			{
				data.Clear();
				serializer.Serialize(contracts[i], data);
				data.ToJson(jsonWriter);
			}

			jsonWriter.WriteArrayEnd();
			
			AddField("Contracts", stringBuilder.ToString());
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpUpdateContractsCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpUpdateContractsCommand: " + www.downloadHandler.text);
		}
	}
}
