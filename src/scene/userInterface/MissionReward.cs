/*
 * Fills in reward-list UI items. A category label only displays a name, and a reward entry copies
 * an icon, a name and a formatted amount from its data object.
 */
namespace jalnemex.strategy.scene.userInterface {
  using TMPro;
  using UnityEngine;
  using UnityEngine.UI;

  internal class MissionCategoryName : MonoBehaviour {
    public TextMeshProUGUI Name;

    public void Setup(string name) {
      Name.text = name;
    }
  }

  internal class MissionReward : MonoBehaviour {
    public Image Icon;
    public TextMeshProUGUI Type;
    public TextMeshProUGUI Amount;
    public Image Border;

    /// <summary>
    /// showBorder defaults to true, so callers that leave it out get the border shown.
    /// </summary>
    public void Setup(MissionRewardData data, bool showBorder = true) {
      this.Icon.sprite = data.Icon;
      this.Type.text = data.Name;
      this.Amount.text = data.Amount.ToSpaceString();
      this.Border.gameObject.SetActive(showBorder);
    }
  }
}
