/*
 * Uploads the player's base layout together with starting currency amounts. Execute takes the
 * EntitySetModel from the player-bound context and serializes each entity instance into the Layout
 * field as an object with id, type, x, y and level. It then reads the default currency CSV and
 * adds Gold, Water and Ruby fields before making the request. The reply is only logged.
 */
using jalnemex.core.context;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.http;
using jalnemex.strategy.playerProfile;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;
using strange.extensions.command.impl;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
	/// <summary> Save player's homesite layout to server </summary>
	public class HttpUpdateDefaultLayoutCommand : HttpBaseRequestCommand
	{
		[Inject (BindingType.Player)] public JalnemexContext Context { get; set; }
		[Inject] public CSVFileParserService CSVFileParserService { get; set; }
		[Inject] public ResourceLoaderService ResourceLoaderService { get; set; }



		/// <summary>
		/// Column indexes into each row of the currency defaults CSV: the currency name first, its
		/// amount second.
		/// </summary>
		enum EntryColumns
		{
			Type = 0,
			Amount = 1,
		}




		private EntitySetModel entitySetModel;

		public override void Execute()
		{
			method = "update_default_layout";

			// Kept in a field because SerializeLayout reads it, so it must be set before that
			// call.
			entitySetModel = Context.Get<EntitySetModel>();

			var sb = SerializeLayout();

			AddField("Layout", sb.ToString());
			
			LoadDefaultCurrencyValues();

			MakeRequest();
		}


		private void LoadDefaultCurrencyValues()
		{
			string currencyData = ResourceLoaderService.LoadFile(ResourceType.CurrencyDefaultValues);
			var rows = CSVFileParserService.GetRowDataListFromDataString(currencyData, true);

			foreach (var row in rows)
			{
				// Enum.Parse here is case-sensitive and throws on a name that is not a
				// CurrencyType, as int.Parse does on a non-numeric amount.
				var type = (CurrencyType)System.Enum.Parse(typeof(CurrencyType), row[(int)EntryColumns.Type]);
				var amount = int.Parse(row[(int)EntryColumns.Amount]);
				// Only Gold, Water and Ruby become fields; any other currency in the file is
				// skipped. For example, a row with Gold and 500 adds Gold=500.
				switch (type)
				{
					case CurrencyType.Gold:
						AddField("Gold", amount);
						break;
					case CurrencyType.Water:
						AddField("Water", amount);
						break;
					case CurrencyType.Ruby:
						AddField("Ruby", amount);
						break;
				}
			}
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
				// The cast to int truncates toward zero, so an x of 3.7 is sent as 3.
				jsonWriter.Write((int)buildingModel.Coordinates.x);
				jsonWriter.WritePropertyName("y");
				jsonWriter.Write((int)buildingModel.Coordinates.y);
				jsonWriter.WritePropertyName("level");
				jsonWriter.Write(entityBuildTimer.Level);
				jsonWriter.WriteObjectEnd();
			}
			jsonWriter.WriteArrayEnd();
			return sb;
		}

		public override void Failure(UnityWebRequest www)
		{
			Debug.LogWarning("HttpFailure: HttpUpdateDefaultLayoutCommand: " + www.error);
		}

		public override void Success(UnityWebRequest www)
		{
			Debug.LogWarning("HttpSuccess: HttpUpdateDefaultLayoutCommand: " + www.downloadHandler.text);
		}
	}
}
