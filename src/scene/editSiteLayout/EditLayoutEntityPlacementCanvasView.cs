/*
 * Adds level up/down buttons and a row of per-currency input panels to the placement canvas, and
 * relays their UI events outward as plain C# events. Listeners are attached in OnEnable and
 * removed in OnDisable, so the subscriptions last only while the component is enabled. ShowCanvas
 * and HideCanvas switch these extra controls together with the base canvas. UpdateLoot and
 * ResetLoot push values back into the panels' input fields.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.userInterface;
using System;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Text = UnityEngine.UI.Text;

namespace jalnemex.strategy.scene.editSiteLayout
{
    public class EditLayoutEntityPlacementCanvasView : EntityPlacementCanvasView
    {
        public event Action IncreaseLevelButtonClicked;
        public event Action DecreaseLevelButtonClicked;
        public event Action<CurrencyType, int> CurrencyAmountChanged;

        [SerializeField] private Button _increaseLevelButton;
        [SerializeField] private Button _decreaseLevelButton;
        [SerializeField] private GameObject _currencyContentGameObject;
        [SerializeField] public CurrencyInputPanel[] CurrencyInputPanels;

        public int SelectedEntiyID = -1;


        protected override void OnEnable()
        {
            base.OnEnable();
            _increaseLevelButton.onClick.AddListener(OnIncreaseButtonClicked);
            _decreaseLevelButton.onClick.AddListener(OnDecreaseButtonClicked);
            // Each panel reports through the same HandleCurrencyAmountChanged handler, and
            // OnDisable removes that exact handler, so re-enabling the component does not
            // subscribe a panel twice.
            for (int i = 0; i < CurrencyInputPanels.Length; i++)
            {
                CurrencyInputPanel panel = CurrencyInputPanels[i];
                panel.CurrencyAmountChanged += HandleCurrencyAmountChanged;
            }

            // Hiding at the end of OnEnable makes the canvas start hidden each time the component
            // is enabled, whatever its earlier state; ShowCanvas must be called to bring the
            // controls back.
            HideCanvas();
        }


        protected override void OnDisable()
        {
            base.OnDisable();
            _increaseLevelButton.onClick.RemoveListener(OnIncreaseButtonClicked);
            _decreaseLevelButton.onClick.RemoveListener(OnDecreaseButtonClicked);
            for (int i = 0; i < CurrencyInputPanels.Length; i++)
            {
                CurrencyInputPanel panel = CurrencyInputPanels[i];
                panel.CurrencyAmountChanged -= HandleCurrencyAmountChanged;
            }
        }

        /// <summary>
        /// Forwards the panel's values unchanged, so listeners learn the currency type and amount
        /// but not which panel sent them.
        /// </summary>
        private void HandleCurrencyAmountChanged(CurrencyType currencyType, int amount)
        {
            CurrencyAmountChanged?.Invoke(currencyType, amount);
        }

        void OnIncreaseButtonClicked()
        {
            IncreaseLevelButtonClicked?.Invoke();
        }

        void OnDecreaseButtonClicked()
        {
            DecreaseLevelButtonClicked?.Invoke();
        }

        internal override void HideCanvas()
        {
            base.HideCanvas();
            _increaseLevelButton.gameObject.SetActive(false);
            _decreaseLevelButton.gameObject.SetActive(false);
            _currencyContentGameObject.SetActive(false);
        }

        internal override void ShowCanvas()
        {
            base.ShowCanvas();
            _increaseLevelButton.gameObject.SetActive(true);
            _decreaseLevelButton.gameObject.SetActive(true);
            _currencyContentGameObject.SetActive(true);
        }

        /// <summary>
        /// Writes the amount as text into every panel whose CurrencyType matches, so 250 becomes
        /// "250". If no panel has that type, nothing changes.
        /// </summary>
        public void UpdateLoot(CurrencyType currecnyType, int amount)
        {
            for (int i = 0; i < CurrencyInputPanels.Length; i++)
            {
                CurrencyInputPanel panel = CurrencyInputPanels[i];
                if (currecnyType == panel.CurrencyType)
                {
                    panel.InputField.text = amount.ToString();
                }
            }
        }

        /// <summary>
        /// Clears every panel's field to an empty string rather than writing "0".
        /// </summary>
        public void ResetLoot()
        {
            for (int i = 0; i < CurrencyInputPanels.Length; i++)
            {
                CurrencyInputPanel panel = CurrencyInputPanels[i];
                panel.InputField.text = string.Empty;
            }
        }
    }
}
