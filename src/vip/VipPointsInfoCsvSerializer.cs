/*
 * Reads one VipPointsInfoImmutableModel from a JSON row. The type is parsed from its text name,
 * Name and Description are taken as text, Price and Points go through TryInt, and ID stays 0.
 * Serialize always throws NotSupportedException.
 */
using System;
using Assets.Scripts.serialization.universal;
using jalnemex.core;
using LitJson;

namespace jalnemex.strategy.vip
{
	/// <summary>
	/// Converts from Json structure to VipPointsInfoImmutableModel
	/// </summary>
	public class VipPointsInfoCsvSerializer : ISerializer<VipPointsInfoImmutableModel>
	{
		/// <summary>
		/// Each instance gets its own EnumParser, unlike VipBonusSerializer, which uses
		/// EnumParser.Default.
		/// </summary>
		private EnumParser _enumParser;

		public VipPointsInfoCsvSerializer()
		{
			_enumParser = new EnumParser();
		}

		protected static string VipPointType = "VipPointType";
		protected static string Name = "Name";
		protected static string Description = "Description";
		protected static string Price = "Price";
		protected static string Points = "Points";

		public void Serialize(VipPointsInfoImmutableModel value, JsonData jsonData)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// VipPointType and the other keys here are the static key-name strings, not the enum type.
		/// </summary>
		public VipPointsInfoImmutableModel Deserialize(JsonData jsonData)
		{
			var result = new VipPointsInfoImmutableModel
			{
				VipPointType = _enumParser.GetEnumElementFromName<VipPointType>(jsonData.GetByKey(VipPointType).ToString()),
				Name = jsonData.GetByKey(Name).ToString(),
				Description = jsonData.GetByKey(Description).ToString(),
				Price = jsonData.GetByKey(Price).TryInt(),
				Points = jsonData.GetByKey(Points).TryInt()
			};

			return result;
		}
	}
}
