/*
 * Shows one offer reward as an amount, a type label and an icon taken from a ViewData struct.
 * OfferRewardPanel is a group view that lists several such rewards.
 */
using jalnemex.core.ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class OfferRewardPanel : UIGroupView<OfferRewardItem.ViewData>
    {}

    public class OfferRewardItem : UIView<OfferRewardItem.ViewData>
    {
        [SerializeField] public TextMeshProUGUI Amount;
        [SerializeField] public Image Icon;
        [SerializeField] public TextMeshProUGUI Type;

        /// <summary>
        /// Copies each State field onto its matching widget through the Try helpers.
        /// </summary>
        public override void Render()
        {
            Amount.TrySetText(State.Amount);
            Type.TrySetText(State.Type);
            Icon.TrySetSprite(State.Icon);
        }

        public struct ViewData
        {
            public string Amount;
            public Sprite Icon;
            public string Type;
        }
    }
}
