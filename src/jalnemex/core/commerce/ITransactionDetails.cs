/*
 * Holds a transaction's order id and whether the transaction is valid.
 */
using UnityEngine;

namespace jalnemex.core.commerce
{
    public interface ITransactionDetails
    {
        bool IsTrasactionValid { get; }
        string OrderId { get; }
    }
}
