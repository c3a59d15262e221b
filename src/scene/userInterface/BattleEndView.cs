using TMPro;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// End-of-battle summary of a multiplayer attack: the single-player summary plus the trophies
    /// won or lost.
    /// </summary>
    public class BattleEndView : SinglePlayerBattleEndView
    {
        [Header("Trophies")]
        [SerializeField] TextMeshProUGUI TrophiesText;

        /// <summary>
        /// Gains show with a plus sign, losses with their minus: 12 shows "+12", -8 shows "-8".
        /// </summary>
        public void SetTrophies(int cups)
        {
            TrophiesText.text = cups > 0 ? string.Format("+{0}", cups) : cups.ToString();
        }
    }
}
