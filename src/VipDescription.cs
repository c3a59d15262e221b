/*
 * Holds two serialized TextMeshPro labels and writes the given name and amount strings straight
 * into them, with no formatting.
 */
using TMPro;
using UnityEngine;

public class VipDescription : MonoBehaviour
{
        #region Serialized Fields

        [SerializeField] private TextMeshProUGUI NameText;
        [SerializeField] private TextMeshProUGUI AmountText;

        #endregion

        #region Public

        public void SetName(string name)
        {
            NameText.text = name;
        }

        public void SetAmount(string amount)
        {
            AmountText.text = amount;
        }

        #endregion
}
