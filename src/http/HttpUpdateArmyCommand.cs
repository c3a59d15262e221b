/*
 * Uploads every unit's mutable state. Each model is serialized by UnitMutableModelSerializer into
 * one reused JsonData, which writes itself into a shared JsonWriter between WriteArrayStart and
 * WriteArrayEnd. The resulting JSON array string is sent as the Army field. The reply is only
 * logged.
 */
using System;
using System.Text;
using jalnemex.strategy.army;
using jalnemex.strategy.http;
using jalnemex.strategy.services;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	/// <summary> Army model synchronisation
	/// Receiving server sees that data has been updated with timestamp
	/// and reply is made in next handshake saying the latest data </summary>
	public class HttpUpdateArmyCommand : HttpBaseRequestCommand
	{
		[Inject] public UnitService UnitService { get; set; }

		public override void Execute()
		{
			method = "update_army";

			var sb = new StringBuilder();
			var jsonWriter = new JsonWriter(sb);
			var armyMutableModels = UnitService.UnitMutableModels;
			var armyImmutableModels = UnitService.UnitImmutableModels;
			var serializer = new UnitMutableModelSerializer();
			var jsonData = new JsonData();

			jsonWriter.WriteArrayStart();
			for (int i = 0; i < armyMutableModels.Count(); i++)
			{
				// The same JsonData serves every unit, so clearing it first keeps one unit's keys
				// out of the next unit's object.
				jsonData.Clear();
				var mutableModel = armyMutableModels[i];
   				serializer.Serialize(mutableModel, jsonData);
				jsonData.ToJson(jsonWriter);
			}
			jsonWriter.WriteArrayEnd();
			
			AddField("Army", sb.ToString());

			MakeRequest();
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpUpdateArmyCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpUpdateArmyCommand: " + www.downloadHandler.text);
		}
	}
}
