/*
 * Mission reward display data: a name, a Unity Sprite icon, a currency type and an integer amount.
 */
using jalnemex.strategy.currency;
using System;
using UnityEngine;
namespace jalnemex.strategy.scene.userInterface
{
	public struct MissionRewardData
	{
		public string Name;
		public Sprite Icon;
		public CurrencyType Type;
		public int Amount;
	}
}
