using System;
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.currency;
using LitJson;

namespace jalnemex.strategy.shield
{
    /// <summary>
    /// Shield config serializer.
    /// </summary>
    public class ShieldConfigSerializer : ISerializer<ShieldImmutableModel>
	{
		/// <summary>
		/// Serialization is not supported.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="jsonData">Json data.</param>
		public void Serialize(ShieldImmutableModel value, JsonData jsonData)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Deserialize the specified jsonData.
		/// </summary>
		/// <param name="jsonData">Json data.</param>
		public ShieldImmutableModel Deserialize(JsonData jsonData)
		{
			// Purchasable is an integer flag; any value above 0 counts as true.
			var immutableModel = new ShieldImmutableModel
			{				
			    AvailableForPurchase = jsonData.GetByKey("Purchasable").TryInt(0) > 0,
				CooldownInHours = jsonData.GetByKey("Cooldown(Hours)").TryFloat(0f),
				CurrencyType = jsonData.StringtoEnum<CurrencyType>("Currency"),
				Price = jsonData.GetByKey("Price").TryInt(0),
				DurationInHours =  jsonData.GetByKey("Duration(Hours)").TryFloat(0f),
				ShieldStateType = jsonData.StringtoEnum<ShieldStateType>("ShieldStateType"),
                Type = jsonData.StringtoEnum<ShieldType>("ShieldType")
            };

            return immutableModel;
		}
	}
}
