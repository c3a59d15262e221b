/*
 * Holds the boost-all button, its cost label and its currency icon, which
 * BoostAllMenuButtonMediator sets once on registration. UpdateBoostAllButtonVisibility activates
 * or deactivates the button's whole GameObject. SetBoostCost writes the cost as a plain integer
 * and swaps the icon sprite.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.strategy.entity;
    using jalnemex.strategy.entity.boost;
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class BoostAllMenuButtonView : View
    {
        [SerializeField]
        private Button _boostAllButton;

        [SerializeField]
        private TextMeshProUGUI _costAmount;

        [SerializeField]
        private Image _currencyIcon;

        internal void UpdateBoostAllButtonVisibility(bool state)
        {
            _boostAllButton.gameObject.SetActive(state);
        }

        internal void SetBoostCost(int cost, Sprite currencyIcon)
        {
            _costAmount.text = cost.ToString();
            _currencyIcon.sprite = currencyIcon;
        }
    }
}
