/*
 * One currency's hint popup, holding three text fields that are each filled through their own
 * format string and a button that closes the popup. Every format starts as "{0}", so numbers
 * appear bare until localized formats are set. Visibility is controlled by switching the
 * GameObject on and off.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class CurrencyHintView : MonoBehaviour
    {
        public TextMeshProUGUI MaxAmount;
        public TextMeshProUGUI ProductionPerHour;
        public TextMeshProUGUI InTreasury;
        [SerializeField] Button button;

        /// <summary>
        /// A placeholder used until SetFormats supplies localized text; it prints just the number.
        /// </summary>
        const string FORMAT = "{0}";
        string maxFormat = FORMAT;
        string productionPerHourFormat = FORMAT;
        string treasuryFormat = FORMAT;

        void OnEnable()
        {
            // The close listener exists only while the popup is enabled, and it is removed again
            // in OnDisable.
            button.onClick.AddListener(OnButtonClicked);
        }

        void OnDisable()
        {
            button.onClick.RemoveListener(OnButtonClicked);
        }

        void OnButtonClicked()
        {
            Hide();
        }

        /// <summary>
        /// Only text written after this call picks up the new format; text already shown keeps the
        /// old one.
        /// </summary>
        public void SetMaxFormat(string format)
        {
            this.maxFormat = format;
        }

        public void SetProductionPerHourFormat(string format)
        {
            this.productionPerHourFormat = format;
        }

        public void SetInTreasuryFormat(string format)
        {
            this.treasuryFormat = format;
        }

        public void SetMaxAmount(int maxAmount) 
        {
            // The format must contain a {0} placeholder, for example a localized "Max: {0}" with
            // 5000 gives "Max: 5000".
            this.MaxAmount.text = string.Format(maxFormat, maxAmount);
        }

        public void SetProductionPerHour(float productionPerHour)
        {
            ProductionPerHour.text = string.Format(productionPerHourFormat, productionPerHour);
        }

        public void SetInTreasury(int inTreasury)
        {
            InTreasury.text = string.Format(treasuryFormat, inTreasury);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Flips the object's own active flag, so a hidden hint opens and an open one closes.
        /// </summary>
        public void Toggle()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }
    }
}
