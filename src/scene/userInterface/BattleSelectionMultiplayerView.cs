/*
 * View for the multiplayer battle tab: it exposes the find-match and shield-info buttons for the
 * mediator to listen to, and it offers setters for the trophy count, match cost and currency icon,
 * stars and the shield penalty panel. Whether find match is available is stored as which of two
 * GameObjects is active, and FindMatchEnabled reads that back.
 */
using TMPro;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleSelectionMultiplayerView : View
    {
        #region property fields

        [SerializeField]
        private TextMeshProUGUI TrophiesCount = null;

        [SerializeField]
        public Button FindMatchButton = null;

        [SerializeField]
        public Button ShieldInfoButton = null;

        [SerializeField]
        private TextMeshProUGUI FindMatchCost = null;

        [SerializeField]
        private Image FindMatchCurrency = null;

        [SerializeField]
        private BattleSelectionStars Stars = null;

        [SerializeField]
        private Button InfoButton = null;

		[SerializeField]
		private GameObject EnabledFindMatch;

		[SerializeField]
		private GameObject DisabledFindMatch;

        #endregion

        [SerializeField]
        private TextMeshProUGUI shieldCost = null;

        [SerializeField]
        private GameObject shieldPanel = null;

        public void OnEnable()
        {
            // Each enable resets the stars display to three.
            this.SetStars(3);
        }

        public void SetTrophiesCount(int count)
        {
            this.TrophiesCount.text = count.ToString();
        }

        public void SetFindMatchCost(int cost, Sprite currencyIcon)
        {
            FindMatchCost.text = cost.ToSpaceString();
            FindMatchCurrency.sprite = currencyIcon;
        }

        public void SetStars(int stars)
        {
            Stars.SetStars(stars);    
        }

        //shield cost
        public void SetShieldCost (string costText)
        {
            shieldCost.text = costText;
        }

        public void ShowShieldCost(bool state)
        {
            shieldPanel.SetActive(state);
        }

		public void SetFindMatchEnabled(bool value)
		{
			// Each branch leaves exactly one of the two objects active, which keeps
			// FindMatchEnabled consistent.
			if (value)
			{
				EnabledFindMatch.SetActive(true);
				DisabledFindMatch.SetActive(false);
			}
			else
			{
				EnabledFindMatch.SetActive(false);
				DisabledFindMatch.SetActive(true);
			}
		}

		public bool FindMatchEnabled()
		{
			// activeSelf ignores parent objects, so this reports the last SetFindMatchEnabled
			// value even while the whole view is hidden.
			return EnabledFindMatch.activeSelf;
		}
    }
}
