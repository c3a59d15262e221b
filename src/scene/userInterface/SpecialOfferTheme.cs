/*
 * Themed decoration for a special offer panel: Render writes the three strings of its state, two
 * subtitles and a discount label, into the matching text fields.
 */
using jalnemex.core.ui;
using TMPro;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
  public class SpecialOfferTheme : UIView<SpecialOfferTheme.ViewData>
  {
    public struct ViewData
    {
      public string Subtitle;
      public string Subtitle2;
      public string DiscountText;
    }

    [SerializeField] public TextMeshProUGUI DiscountText;
    [SerializeField] public TextMeshProUGUI Subtitle;
    [SerializeField] public TextMeshProUGUI Subtitle2;

    public override void Render()
    {
      Subtitle.TrySetText(State.Subtitle);
      Subtitle2.TrySetText(State.Subtitle2);
      DiscountText.TrySetText(State.DiscountText);
    }
  }
}
