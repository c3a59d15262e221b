/*
 * Reads loot rows of the form ID, currency name, amount. The one-argument Deserialize creates a
 * model from the row's ID and fills it through the two-argument form. That form adds the currency
 * only when the row's ID matches the model's ID.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.serialization;
using UnityEngine;

namespace jalnemex.strategy.entity.loot
{
	public class EntityLootMutableModelDeserializer : IDeserializer<EntityLootMutableModel, string[]>
	{
		#region Dependencies

		[Inject]
		public EnumParser EnumParser { get; set; }

		#endregion

		private enum EntryColumns
		{
			ID = 0,			// int
			CurrencyType,	// string
			Amount,			// int
		}

		public EntityLootMutableModel Deserialize(string[] data)
		{
			var id = int.Parse(data[(int)EntryColumns.ID]);
			EntityLootMutableModel retVal = new EntityLootMutableModel(id);

			Deserialize(data, retVal);
			return retVal;
		}

		public void Deserialize(string[] data, EntityLootMutableModel instance)
		{
			var id = int.Parse(data[(int)EntryColumns.ID]);

			if( instance.ID == id)
            {
				var amount = int.Parse(data[(int)EntryColumns.Amount]);
				var currencyType = EnumParser.GetEnumElementFromName<CurrencyType>(data[(int)EntryColumns.CurrencyType]);

				// A second row for the same currency on one model logs an error and keeps the
				// first amount.
				if (!instance.Currencies.ContainsKey(currencyType))
				{
					instance.Currencies.Add(currencyType, amount);
				}
				else
                {
					Debug.LogError("You have a duplicate entry for " + id + " " + currencyType);
                }
            }
        }
    }
}
