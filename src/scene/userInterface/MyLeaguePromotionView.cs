/*
 * Shows a league change. Setup loads both league icons from Resources by path and writes the
 * prepared names, division numerals, message and bonuses through the TrySet helpers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

using strange.extensions.mediation.impl;

using jalnemex.core.ui;

namespace jalnemex.strategy.scene.userInterface
{
	public class MyLeaguePromotionView : View
	{
		[SerializeField]
		private Image OldLeagueIcon;
		[SerializeField]
		private Image NewLeagueIcon;
		[SerializeField]
		private TextMeshProUGUI OldDivision;
		[SerializeField]
		private TextMeshProUGUI NewDivision;
		[SerializeField]
		private TextMeshProUGUI LeagueName;
		[SerializeField]
		private TextMeshProUGUI PromotionText;
		[SerializeField]
		private TextMeshProUGUI BonusCoins;
		[SerializeField]
		private TextMeshProUGUI BonusWater;

		public void Setup(PromotionData data)
		{
			OldLeagueIcon.TrySetSprite(Resources.Load<Sprite>(data.OldLeagueIconPath));
			NewLeagueIcon.TrySetSprite(Resources.Load<Sprite>(data.NewLeagueIconPath));
			LeagueName.TrySetText(data.LeagueName);
			OldDivision.TrySetText(data.OldDivision);
			NewDivision.TrySetText(data.NewDivision);
			PromotionText.TrySetText(data.PromotionText);
			// Bonuses get a leading plus sign in front of ToSpaceString's output, including a
			// bonus of 0.
			BonusCoins.TrySetText(string.Format("+{0}", data.BonusGold.ToSpaceString()));
			BonusWater.TrySetText(string.Format("+{0}", data.BonusWater.ToSpaceString()));
		}

		/// <summary>
		/// Values arrive ready to show: divisions are already numeral strings, and only the bonuses
		/// are formatted here.
		/// </summary>
		public struct PromotionData
		{
			public string OldLeagueIconPath;
			public string NewLeagueIconPath;
			public string LeagueName;
			public string PromotionText;
			public string OldDivision;
			public string NewDivision;
			public int BonusGold;
			public int BonusWater;
		}
	}
}
