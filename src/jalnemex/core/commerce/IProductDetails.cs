/*
 * Store data for one product: its id, title, description and currency, and its price both as a
 * number and as display text.
 */
using UnityEngine;

namespace jalnemex.core.commerce
{
    public interface IProductDetails
    {
        string ProductId { get; }
        string Title { get; }
        string Description { get; }
        string Currency { get; }
        double PriceValue { get; }
        string PriceText { get; }
    }
}
