/*
 * Fills one league row from a LeagueData entry: the name, the trophy threshold, an icon loaded
 * from Resources, and the division highlight, which appears only for the active league.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class LeagueLevelPanel : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI Name;
        
        [SerializeField]
        private TextMeshProUGUI TrophiesRquired;
        
        [SerializeField]
        private Image LeagueIcon;
        
        [SerializeField]
        private HighlightSlot[] HighlightSlots;

        [SerializeField]
        private TextMeshProUGUI DivisionText;

        public void Setup(MyLeagueLevelsView.LeagueData data)
        {
            Name.text = data.Name;
            // A threshold of 1200 is shown as "1200+".
            TrophiesRquired.text = $"{data.TrophiesRequired}+";
            LeagueIcon.sprite = Resources.Load<Sprite>(data.IconPath);
            SetActive(data.Active);
            // Inactive leagues pass -1, which matches no slot index, so every slot is drawn
            // unselected.
            SetSlot(data.Active ? data.DivisionActive : -1);
        }

        /// <summary>
        /// Any index outside the array likewise selects no slot.
        /// </summary>
        public void SetSlot(int divisionIndex)
        {
            for (int i = 0; i < HighlightSlots.Length; i++)
            {
                HighlightSlots[i].SetSlot(i == divisionIndex);
            }
        }

        public void SetActive(bool state)
        {
            DivisionText.gameObject.SetActive(state);
        }
    }
}
