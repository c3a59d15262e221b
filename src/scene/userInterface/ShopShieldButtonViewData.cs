/*
 * Shield shop button data: a ShieldType, display texts and Sprites, an integer Price, a string
 * Cooldown, and the bools Locked, CanAfford and CooldownOff.
 */
using jalnemex.strategy.shield;
using UnityEngine;
namespace jalnemex.strategy.scene.userInterface
{
	public struct ShopShieldButtonViewData
	{
		public ShieldType ShieldType;
		public string Name;
		public int Price;
		public string Cooldown;
		public Sprite CurrencyIcon;
		public string Description;
		public Sprite Icon;
		public Sprite GreyIcon;
		public Sprite Background;
		public bool Locked;
		public bool CanAfford;
		public bool CooldownOff;
	}
}
