/*
 * Currency store item data with Sprite icons; Value is a float while Cost is a string.
 */
using UnityEngine;
namespace jalnemex.strategy.scene.userInterface
{
	public struct ShopCurrencyStoreViewData
	{
		public string ID;
		public string Name;
		public Sprite Icon;
		public Sprite CurrencyIcon;
		public float Value;
		public string Cost;
	}
}
