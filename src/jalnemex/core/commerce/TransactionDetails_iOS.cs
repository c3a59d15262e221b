/*
 * Fixed ITransactionDetails for iOS purchases: every instance returns the same constant order id
 * and reports itself valid.
 */
using UnityEngine;

namespace jalnemex.core.commerce
{
	/// <summary>
	/// Transaction details i os.
	/// </summary>
	public class TransactionDetails_iOS : ITransactionDetails
	{
		/// <summary>
		/// Gets the transaction order id.
		/// </summary>
		/// <value>The order identifier.</value>
		public string OrderId {
			get {
				return "ios_purchase";
			}
		}

		/// <summary>
		/// Gets a value indicating whether the current transaction is valid or not
		/// </summary>
		/// <value><c>true</c> if is trasaction valid; otherwise, <c>false</c>.</value>
		public bool IsTrasactionValid {
			get {
				// Always true; the class holds no transaction data to check.
				return true;
			}
		}
	}
}
