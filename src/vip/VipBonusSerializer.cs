/*
 * Builds a VipLevelBonusImmutableModel from one JSON row: Level is read directly, and bonuses come
 * from two column parsers whose results are paired by position into a type-to-amount dictionary.
 * Serialize is not supported and always throws NotSupportedException.
 */
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using LitJson;
using System;
using jalnemex.core.pools;
using jalnemex.core.serialization;

namespace jalnemex.strategy.vip
{
	/// <summary>
	/// Converts from Json structure to VipLevelBonusImmutableModel
	/// </summary>
	public class VipBonusSerializer : ISerializer<VipLevelBonusImmutableModel>
	{
		protected static string Level = "Level";
		protected static string BonusType = "BonusType";
		protected static string Amount = "Amount";
		protected static string Bonuses = "Bonuses";

		protected RowCollectionCsvParser typeParser;
		protected RowCollectionCsvParser valueParser;

		public VipBonusSerializer()
		{
			// The patterns capture a run of digits after "Type " or "Value ", so the two parsers
			// pick up separate columns of the same row.
			typeParser = new RowCollectionCsvParser("Type (\\d+)");
			valueParser = new RowCollectionCsvParser("Value (\\d+)");
		}

		public void Serialize(VipLevelBonusImmutableModel value, JsonData jsonData)
		{
			throw new NotSupportedException();
		}

		public VipLevelBonusImmutableModel Deserialize(JsonData jsonData)
		{
			VipLevelBonusImmutableModel result = new VipLevelBonusImmutableModel();
			Dictionary<VipBonusType, int> bonuses = new Dictionary<VipBonusType, int>();

			result.Level = jsonData.GetByKey(Level).TryInt();

			List<VipBonusType> bonusTypes = ListPool<VipBonusType>.Allocate();
			List<int> amounts = ListPool<int>.Allocate();

			this.typeParser.ParseAndConvert(jsonData, Convert, bonusTypes);
			this.valueParser.Parse(jsonData, amounts);

			// Pairing is by index, so the i-th type gets the i-th amount. A repeated bonus type
			// makes Dictionary.Add throw ArgumentException, and fewer amounts than types throws
			// ArgumentOutOfRangeException.
			for (int i = 0; i < bonusTypes.Count; i++)
			{
				bonuses.Add(bonusTypes[i], amounts[i]);
			}

			result.Bonuses = bonuses;

			// The lists go back to the pool only after their int and enum values have been copied
			// into bonuses, so the result does not depend on them.
			ListPool<VipBonusType>.Free(ref bonusTypes);
			ListPool<int>.Free(ref amounts);

			return result;
		}

		protected VipBonusType Convert(string value)
		{
			return EnumParser.Default.GetEnumElementFromName<VipBonusType>(value);
		}
	}
}
