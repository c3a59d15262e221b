/*
 * Drives one entry of a shop list. Callers fill its texts, icons, cost and counters through the
 * setters, pick one of three lock looks with SetLocked, and listen to Clicked, which reports the
 * configured EntityType when the main button is pressed. The info button flips the entry from its
 * front panel to its back panel, and the exit info button flips it back. Each setter touches only
 * its own widgets, so the setters can be called in any order.
 */
using jalnemex.strategy.entity;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class ShopEntityButton : MonoBehaviour
    {
        /// <summary>
        /// Selects the look applied by SetLocked: Unlocked restores the normal backgrounds,
        /// FirstTimeLocked shows the locked panel, and Locked uses the locked colors and
        /// backgrounds but keeps the unlocked panel visible.
        /// </summary>
        public enum LockedType
        {
            Unlocked,
            FirstTimeLocked,
            Locked
        }

        public event Action<EntityType> Clicked;

        /// <summary>
        /// This is the value passed to Clicked; it is public, so it can be assigned in the
        /// inspector or from code.
        /// </summary>
        public EntityType EntityType;

        [Header("Buttons")]
        [SerializeField]
        public Button Button;
        [SerializeField]
        private Button InfoButton;
        [SerializeField]
        private Button ExitInfoButton;
        [Header("Other")]
        [SerializeField]
        private TextMeshProUGUI NameText;
        [SerializeField]
        private TextMeshProUGUI Cost;
        [SerializeField]
        private TextMeshProUGUI Description;
        [SerializeField]
        private TextMeshProUGUI BuildTime;
        [SerializeField]
        private TextMeshProUGUI RequirementText;

        [SerializeField]
        private Image Icon;
        [SerializeField]
        private Image CurrencyIcon;

        [SerializeField]
        private GameObject Background;
        [SerializeField]
        private Image BackgroundImage;
        [SerializeField]
        private GameObject BackgroundBack;

        [SerializeField]
        private GameObject LockedPanel;
        [SerializeField]
        private GameObject UnlockedPanel;
        
        [SerializeField]
        private GameObject FrontPanel;
        [SerializeField]
        private GameObject BackPanel;

        [Header("New")]
        [SerializeField]
        private GameObject NewPanel;
        [SerializeField]
        private TextMeshProUGUI NewText;
        
        [SerializeField]
        private GameObject NewCountPanel;
        [SerializeField]
        private TextMeshProUGUI NewCountText;

        [Header("Count")]
        [SerializeField]
        private GameObject CountPanel;
        [SerializeField]
        private TextMeshProUGUI CountText;
        [SerializeField]
        private TextMeshProUGUI BuiltText;

        [Header("InfoBackgrounds")]
        [SerializeField]
        private GameObject InfoUnlocked;
        [SerializeField]
        private GameObject InfoLocked;
        

        [Header("Animator")]
        [SerializeField]
        private Animator Animator;

        [Header("Colors")]
        [SerializeField]
        private Color LockedColor;
        [SerializeField]
        private Color NotEnoughMoneyColor;

        /// <summary>
        /// Hooks the main, info and exit info buttons each time the object is enabled.
        /// </summary>
        private void OnEnable()
        {
            Button.onClick.AddListener(OnClicked);
            InfoButton.onClick.AddListener(OnInfoButtonClicked);
            ExitInfoButton.onClick.AddListener(OnExitInfoButtonClicked);
        }

        private void OnDisable()
        {
            Button.onClick.RemoveListener(OnClicked);
        }

        private void OnClicked()
        {
           Clicked?.Invoke(EntityType);
        }

        private void OnInfoButtonClicked()
        {
            ShowInfo(true);
        }

        private void OnExitInfoButtonClicked()
        {
            ShowInfo(false);
        }

        public void SetNameText(string name)
        {
            NameText.text = name;
        }

        public void SetBackgroundImage(Sprite image)
        {
            BackgroundImage.sprite = image;
        }

        public void SetDescription(string description)
        {
            this.Description.text = description;
        }

        public void SetAnimatorState(bool state)
        {
            Animator.enabled = state;
        }

        /// <summary>
        /// Besides writing both texts, this reveals the count panel; nothing in this class hides it
        /// again.
        /// </summary>
        public void SetCountText(string count, string builtText)
        {
            BuiltText.text = builtText;
            CountText.text = count;
            CountPanel.SetActive(true);
        }

        /// <summary>
        /// Formats the cost with ToSpaceString. When cantAfford is true the text turns
        /// NotEnoughMoneyColor; otherwise the current color is left as it is, so a color set
        /// earlier, such as LockedColor, stays.
        /// </summary>
        public void SetCost(Sprite currencyIcon, int value, bool cantAfford)
        {
            CurrencyIcon.sprite = currencyIcon;
            Cost.text = value.ToSpaceString();
            Cost.color = cantAfford ? NotEnoughMoneyColor : Cost.color;
        }

        public void SetBuildTime(string buildTime)
        {
            BuildTime.text = buildTime;
        }

        public void SetIcon(Sprite sprite)
        {
            Icon.sprite = sprite;
        }

        public void SetRequiredLevel(string text)
        {
            RequirementText.text = text;
        }

        /// <summary>
        /// An enum value that matches no case changes nothing. Unlocked resets the backgrounds,
        /// info backgrounds and panels, but it does not restore the text colors that the locked
        /// states set.
        /// </summary>
        public void SetLocked(LockedType lockType)
        {
            switch (lockType)
            {
                case LockedType.FirstTimeLocked:
                    FirstTimeLocked(true);
                    break;

                case LockedType.Locked:
                    FirstTimeLocked(false);
                    break;

                case LockedType.Unlocked:
                    Background.SetActive(true);
                    BackgroundBack.SetActive(false);
                    InfoUnlocked.SetActive(true);
                    InfoLocked.SetActive(false);
                    LockedPanel.SetActive(false);
                    UnlockedPanel.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Shared by both locked states: paints the name, count, build time, description and cost
        /// texts in LockedColor and swaps to the back background and the locked info background.
        /// With state true it shows LockedPanel instead of UnlockedPanel; with false it does the
        /// reverse.
        /// </summary>
        private void FirstTimeLocked(bool state)
        {
            NameText.color = LockedColor;
            CountText.color = LockedColor;
            BuildTime.color = LockedColor;
            Description.color = LockedColor;
            Cost.color = LockedColor;
            Background.SetActive(false);
            BackgroundBack.SetActive(true);
            InfoUnlocked.SetActive(false);
            InfoLocked.SetActive(true);
            LockedPanel.SetActive(state);
            UnlockedPanel.SetActive(!state);
        }

        /// <summary>
        /// True shows the back (info) panel and hides the front; false does the opposite, so
        /// exactly one of the two is active.
        /// </summary>
        private void ShowInfo(bool value)
        {
            FrontPanel.SetActive(!value);
            BackPanel.SetActive(value);
        }

        /// <summary>
        /// isNew only toggles NewPanel. The text is written either way, and the count panel is
        /// always shown with count as plain digits, so 3 becomes "3".
        /// </summary>
        public void SetNew(string text, int count, bool isNew)
        {
            NewPanel.SetActive(isNew);
            NewText.text = text;

            NewCountPanel.SetActive(true);
            NewCountText.text = count.ToString();
        }
    }
}
