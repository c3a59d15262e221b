/*
 * Sends all collector mutable models as CSV text in the Collectors field. Execute borrows a list
 * from ListPool and has the repository fill it. It serializes the list with
 * CsvCollectionSerializer, using CollectorMutableModelSerializer per row, and returns the list to
 * the pool before the request is made. Replies are only logged.
 */
using System.IO;
using Assets.Scripts.serialization.universal;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.http;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	public class HttpUpdateCollectorsCommand : HttpBaseRequestCommand
	{
		[Inject] public IComponentRepository<CollectorMutableModel,int> CollectorMutableModels { get; set; }

		public override void Execute()
		{
			method = "update_collectors";
			
			var csvSerializer = new CsvCollectionSerializer<CollectorMutableModel>
			{
				Serializer =  new CollectorMutableModelSerializer()
			};
			var data = ListPool<CollectorMutableModel>.Allocate();
			CollectorMutableModels.FillData(data);
			var textWriter = new StringWriter();
			csvSerializer.Serialize(data,textWriter);
			// Freed only after Serialize has finished with the list; the text already lives in the
			// StringWriter.
			ListPool<CollectorMutableModel>.Free(ref data);

			AddField("Collectors",textWriter.ToString());
			textWriter.Close();
			
			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpUpdateCollectorsCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpUpdateCollectorsCommand: " + www.downloadHandler.text);
		}
	}
}
