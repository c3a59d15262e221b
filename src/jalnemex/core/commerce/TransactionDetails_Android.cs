/*
 * Holds a purchase record deserialized by JsonUtility from the plugin's JSON. The public fields
 * mirror its keys, and validity is judged only from the order id.
 */
using System;

namespace jalnemex.core.commerce
{
	/// <summary>
	/// Transaction details android.
	/// </summary>
	[Serializable]
	public class TransactionDetails_Android : ITransactionDetails
	{
		private const string GPA = "GPA";

		/// <summary>
		/// The order identifier.
		/// </summary>
		public string orderId;

		/// <summary>
		/// The package name.
		/// </summary>
		public string packageName;

		/// <summary>
		/// The product identifier.
		/// </summary>
		public string productId;

		/// <summary>
		/// The purchase time.
		/// </summary>
		public long purchaseTime;

		/// <summary>
		/// The state of the purchase.
		/// </summary>
		public int purchaseState;

		/// <summary>
		/// The developer payload.
		/// </summary>
		public string developerPayload;

		/// <summary>
		/// The purchase token.
		/// </summary>
		public string purchaseToken;

		/// <summary>
		/// Gets the transaction order id.
		/// </summary>
		/// <value>The order identifier.</value>
		public string OrderId
		{
			get{
				return orderId;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the current transaction is valid or not
		/// </summary>
		/// <value><c>true</c> if is trasaction valid; otherwise, <c>false</c>.</value>
		public bool IsTrasactionValid
		{
			get{
				// Compares the first three characters with GPA, or the whole id when it has three
				// or fewer characters: "GPA.1234" gives true, "GPA" itself gives true, and "GP" or
				// "12345" gives false.
				return (orderId.Length > 3 ? orderId.Substring(0,3) : orderId) == GPA;
			}
		}
	}
}
