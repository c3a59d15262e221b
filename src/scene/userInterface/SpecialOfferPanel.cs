/*
 * Renders one special offer: a red or blue theme, a pack image with a loader shown until the
 * texture arrives, name, price, time texts, and a list of rewards. SetState applies the theme and
 * passes the rewards to the nested OfferRewardPanel. Render draws the offer's own fields.
 */
using System.Collections.Generic;
using jalnemex.core.ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class SpecialOfferPanel : UIView<SpecialOfferPanel.ViewData>
    {
        [SerializeField] public SpecialOfferTheme BlueTheme;
        [SerializeField] public Button BuyButton;
        [SerializeField] public TextMeshProUGUI BuyButtonText;

        public SpecialOfferTheme CurrentTheme;
        public string ID;
        [SerializeField] public RawImage Image;
        [SerializeField] public GameObject Loader;
        [SerializeField] public TextMeshProUGUI PackName;
        [SerializeField] public SpecialOfferTheme RedTheme;
        SpecialOfferTheme _currentTheme;
        [SerializeField] public TextMeshProUGUI TimeRemaining;
        public OfferRewardPanel Panel;

        void Awake()
        {
            // Registers the buy button under the "BUY" identifier when the panel wakes.
            BuyButton.TrySubscribe(this, "BUY");
        }

        public override void SetState(ViewData state)
        {
            base.SetState(state);
            // Turns on one theme object and turns off the other. If ThemeType matches neither
            // case, CurrentTheme keeps its previous value.
            switch (state.ThemeType)
            {
                case SpecialOfferThemeType.Red:
                    BlueTheme.TrySetGameObjectActive(false);
                    RedTheme.TrySetGameObjectActive(true);
                    CurrentTheme = RedTheme;
                    break;
                case SpecialOfferThemeType.Blue:
                    BlueTheme.TrySetGameObjectActive(true);
                    RedTheme.TrySetGameObjectActive(false);
                    CurrentTheme = BlueTheme;
                    break;
            }

            if (CurrentTheme != null)
                CurrentTheme.SetState(state.Texts);

            // Each reward entry becomes one OfferRewardItem in the panel.
            Panel.SetState(state.Rewards);
        }

        public override void Render()
        {
            // The loader shows while Texture is null, and the image shows once it is set.
            Loader.TrySetActive(State.Texture == null);
            Image.TrySetGameObjectActive(State.Texture != null);
            Image.texture = State.Texture;

            PackName.TrySetText(State.PackName);
            BuyButtonText.TrySetText(State.BuyButtonText);
            TimeRemaining.TrySetText(State.TimeRemaining);
        }

        public struct ViewData
        {
            public string ID;
            public Texture2D Texture;
            public string TimeRemaining;
            public string PackName;
            public string BuyButtonText;
            public SpecialOfferTheme.ViewData Texts;
            public List<OfferRewardItem.ViewData> Rewards;
            public SpecialOfferThemeType ThemeType;
        }
    }

    public class SpecialOfferPanelGroup : UIGroupView<SpecialOfferPanel.ViewData>
    {}
}
