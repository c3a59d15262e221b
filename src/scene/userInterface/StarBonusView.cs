using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Shown when the stars of won battles fill the star bonus: one slot a reward currency.
    /// </summary>
    public class StarBonusView : SoundView
    {
        [SerializeField] public Button OkButton;
        [SerializeField] public Button CloseButton;
        [SerializeField] public Button BackgroundButton;
        [SerializeField] private GameObject[] _rewardSlots = new GameObject[0];
        [SerializeField] private Image[] _rewardIcons = new Image[0];
        [SerializeField] private TextMeshProUGUI[] _rewardAmounts = new TextMeshProUGUI[0];

        /// <summary>
        /// Shows the first count slots and hides the rest.
        /// </summary>
        public void SetRewardCount(int count)
        {
            for (int i = 0; i < _rewardSlots.Length; i++)
            {
                _rewardSlots[i].SetActive(i < count);
            }
        }

        /// <summary>
        /// An index beyond the slots is ignored.
        /// </summary>
        public void SetReward(int index, Sprite icon, int amount)
        {
            if (index < 0 || index >= _rewardSlots.Length)
            {
                return;
            }

            _rewardIcons[index].sprite = icon;
            _rewardAmounts[index].text = string.Format("+{0}", amount.ToSpaceString());
        }
    }
}
