/*
 * Popup body for special quests: its three buttons raise named UI events for a mediator to handle,
 * and Render copies the title and description from the current state into two text fields.
 */
using jalnemex.core.ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpecialQuestsMain : UIView<SpecialQuestsMain.ViewData>
{
  public struct ViewData
  {
    public string Title;
    public string Description;
  }

  [SerializeField] public Button CloseButton;
  [SerializeField] public Button BackgroundButton;
  [SerializeField] public Button ToMissionsButton;
  [SerializeField] public TextMeshProUGUI TitleTextField;
  [SerializeField] public TextMeshProUGUI DescriptionTextField;

  private void Awake()
  {
    ToMissionsButton.TrySubscribe(this, "TO_MISSIONS");
    CloseButton.TrySubscribe(this, "CLOSE");
    // A background click raises the same CLOSE event as the close button.
    BackgroundButton.TrySubscribe(this, "CLOSE");
  }

  public override void Render()
  {
    TitleTextField.TrySetText(State.Title);
    DescriptionTextField.TrySetText(State.Description);
  }
}
