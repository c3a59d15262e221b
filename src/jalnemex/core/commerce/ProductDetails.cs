/*
 * Holds one product's store listing as parsed by JsonUtility from the plugin's JSON and exposes it
 * read-only through IProductDetails. The lowercase public fields are the serialized form and must
 * keep names that match the JSON keys; the capitalized properties simply return them.
 */
using System;
using UnityEngine;

namespace jalnemex.core.commerce
{
	/// <summary>
	/// Product details.
	/// </summary>
	[Serializable]
	public class ProductDetails : IProductDetails
	{
		/// <summary>
		/// Gets the product identifier.
		/// </summary>
		/// <value>The product identifier.</value>
		public string productId;
		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public string type;
		/// <summary>
		/// Gets the price.
		/// </summary>
		/// <value>The price.</value>
		public string price;
		/// <summary>
		/// Gets the price amount micros.
		/// </summary>
		/// <value>The price amount micros.</value>
		public long price_amount_micros;
		/// <summary>
		/// Gets the price currency code.
		/// </summary>
		/// <value>The price currency code.</value>
		public string price_currency_code;
		/// <summary>
		/// Gets the title.
		/// </summary>
		/// <value>The title.</value>
		public string title;
		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public string description;

		/// <summary>
		/// Gets the product identifier.
		/// </summary>
		/// <value>The product identifier.</value>
		public string ProductId
		{
			get{
				return productId;
			}
		}

		/// <summary>
		/// Gets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get{
				return title;
			}
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get{
				return description;
			}
		}

		/// <summary>
		/// Gets the currency.
		/// </summary>
		/// <value>The currency.</value>
		public string Currency
		{
			// Returns the currency code field, not a symbol.
			get{
				return price_currency_code;
			}
		}

		/// <summary>
		/// Gets the price value.
		/// </summary>
		/// <value>The price value.</value>
		public double PriceValue
		{
			get{
				// Returns the micros amount converted to double without scaling, so a listing with
				// price_amount_micros 990000 yields 990000.0; the formatted price string is in
				// PriceText.
				return price_amount_micros;
			}
		}

		/// <summary>
		/// Gets the price text.
		/// </summary>
		/// <value>The price text.</value>
		public string PriceText
		{
			get{
				// The price string as delivered, unparsed.
				return price;
			}
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="jalnemex.core.commerce.ProductDetails"/>.
		/// </summary>
		/// <returns>A <see cref="string"/> that represents the current <see cref="jalnemex.core.commerce.ProductDetails"/>.</returns>
		public override string ToString ()
		{
			// Used by the fetch log in AndroidCommerceCallbacks; the price shown here is the text
			// form.
			return "product id = " + productId + " :: title = " + title + " :: price text = " + price;
		}
	}
}
