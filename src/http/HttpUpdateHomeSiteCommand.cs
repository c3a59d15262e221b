/*
 * Uploads the homesite layout as update_homesite. Each entity instance in the player context's
 * EntitySetModel is written as a JSON object with id, type, integer x and y, and level, skipping
 * those whose ShouldSave is false. Unlike the other commands here, it adds the Layout field
 * through RequestData.AddField directly. The reply is only logged.
 */
using jalnemex.core.context;
using jalnemex.strategy.entity;
using jalnemex.strategy.http;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;

namespace jalnemex.strategy.http
{
	/// <summary> Save player's homesite layout to server </summary>
	public class HttpUpdateHomeSiteCommand : HttpBaseRequestCommand
	{
		[Inject(BindingType.Player)] public JalnemexContext Context { get; set; }

		private EntitySetModel entitySetModel;

		public override void Execute()
		{
			method = "update_homesite";
			
			entitySetModel = Context.Get<EntitySetModel>();
			var sb = SerializeLayout();
			
			RequestData.AddField("Layout", sb.ToString());

			MakeRequest();
		}

		private StringBuilder SerializeLayout() {
			var buildingDictionary = entitySetModel.EntityInstances;
			var entityModels = entitySetModel.EntityInstances;
			
			var sb = new StringBuilder();
			var jsonWriter = new JsonWriter(sb);
			jsonWriter.WriteArrayStart();
			foreach (var model in buildingDictionary)
			{
				var buildingModel = model.Value;
				// Instances with ShouldSave false are left out of the array, so the server
				// receives only the ones meant to be saved.
				if (buildingModel != null && !buildingModel.ShouldSave) {continue;}
				var entityId = buildingModel.ID;
				var entityModel = entityModels[entityId];
				var entityType = entityModel.Type;
				var entityState = entityModel.EntityState;
				var entityBuildTimer = entitySetModel.GetEntityModelByID(entityId);

				jsonWriter.WriteObjectStart();
				jsonWriter.WritePropertyName("id");
				jsonWriter.Write(entityId);
				jsonWriter.WritePropertyName("type");
				jsonWriter.Write((int)entityType);
				jsonWriter.WritePropertyName("x");
				// The cast to int truncates toward zero, so 2.9 is sent as 2.
				jsonWriter.Write((int) buildingModel.Coordinates.x);
				jsonWriter.WritePropertyName("y");
				jsonWriter.Write((int) buildingModel.Coordinates.y);
				jsonWriter.WritePropertyName("level");
				// The level comes from GetEntityModelByID, not from the instance itself.
				jsonWriter.Write(entityBuildTimer.Level);
				jsonWriter.WriteObjectEnd();
			}
			jsonWriter.WriteArrayEnd();
			return sb;
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpUpdateHomeSiteCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpUpdateHomeSiteCommand: " + www.downloadHandler.text);
		}
	}
}
