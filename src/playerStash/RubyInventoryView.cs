/*
 * Relays the purchase signal of each ShopCurrencyButton in a fixed array out through a single
 * StoreButtonClicked event that carries the button's ID. SetStoreCurrencyData shows and
 * initializes one button per data item and hides the rest.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.playerStash
{
	public class RubyInventoryView : View
	{
		public event Action<string> StoreButtonClicked;
		
		[SerializeField] private ShopCurrencyButton[] currencyButtons;

		protected override void OnEnable()
		{
			base.OnEnable();
			for (int i = 0; i < currencyButtons.Length; i++)
			{
				currencyButtons[i].PurchaseSignal.AddListener(OnPurchaseSignal);
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			for (int i = 0; i < currencyButtons.Length; i++)
			{
				currencyButtons[i].PurchaseSignal.RemoveListener(OnPurchaseSignal);
			}
		}

		/// <summary>
		/// datas.Count must not exceed the number of buttons, or the second loop indexes past the
		/// array. For example, with 5 buttons and 3 items, buttons 0 to 2 are shown and initialized
		/// and buttons 3 and 4 are hidden.
		/// </summary>
		public void SetStoreCurrencyData(List<ShopCurrencyStoreViewData> datas)
		{
			for (int i = 0; i < currencyButtons.Length; i++)
			{
				var button = currencyButtons[i];
				button.gameObject.SetActive(i < datas.Count);
			}

			for (int i = 0; i < datas.Count; i++)
			{
				var viewData = datas[i];
				var button = currencyButtons[i];
				button.Initialize(viewData);
			}
		}

		private void OnPurchaseSignal(string obj)
		{
			if (StoreButtonClicked != null)
			{
				StoreButtonClicked.Invoke(obj);
			}
		}
	}
}
