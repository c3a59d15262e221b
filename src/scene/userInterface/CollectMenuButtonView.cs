/*
 * Wraps the collect button's currency image. The mediator calls SetCurrencyIcon on registration
 * and on each produced-amount change, replacing only the sprite.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.strategy.currency;
    using jalnemex.strategy.entity;
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;
    using UnityEngine;
    using UnityEngine.UI;
    public class CollectMenuButtonView : View
    {
        [SerializeField] 
        private Image CurrencyIcon;

        public void SetCurrencyIcon(Sprite currencyIcon)
        {
            CurrencyIcon.sprite = currencyIcon;
        }
    }
}
