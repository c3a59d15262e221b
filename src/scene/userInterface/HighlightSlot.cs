/*
 * Shows one division slot as selected or not by toggling a highlight object and switching the
 * number's color between two colors set in the Inspector.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class HighlightSlot : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI DivisionNumberText;
        
        [SerializeField]
        private GameObject HighlightObject;
        
        [SerializeField]
        private Color ActiveDivisionColor;

        [SerializeField]
        private Color InactiveDivisionColor;

        public void SetSlot(bool state)
        {
            // Both changes follow the same flag, so highlight and color stay in step.
            HighlightObject.SetActive(state);
            DivisionNumberText.color = state ? ActiveDivisionColor : InactiveDivisionColor;
        }
    }
}
