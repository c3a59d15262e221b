/*
 * Renders one army unit entry in a research list from an ArmyResearchView.ViewData snapshot and
 * reports clicks on it. Initialize applies the snapshot through the Update and Set methods in a
 * fixed order. Several of those methods write the same targets, the price color and the inactive
 * level panel, so the last write wins. OnEnable and OnDisable pair the button listener, and a
 * click raises TroopButtonClicked with the entity type stored at initialization.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class ArmyEntityUpgradableItem : MonoBehaviour
{
    [SerializeField] private Image _troopIco;
    [SerializeField] private Image _lockedTroopIco;
    [SerializeField] private TextMeshProUGUI _levelTextField;
    [SerializeField] private TextMeshProUGUI _laboratoryTextField;
    [SerializeField] private Image _currencyIco;
    [SerializeField] private TextMeshProUGUI _priceTextField;
    [SerializeField] private Button _troopButton;
    [SerializeField] private Transform _lockedPanel;
    [SerializeField] private Transform _unlockedPanel;
    [SerializeField] private Transform _deactiveEntityPanel;
    [SerializeField] private Transform _activeEntityPanel;
    [SerializeField] private Image _activeBackground;
    [SerializeField] private Image _inactiveBackground;
    [SerializeField] private Transform _activeLevelPanel;
    [SerializeField] private Transform _inactiveLevelPanel;

    [Header("Colors")]
    [SerializeField] private Color _inactiveTextColor;
    [SerializeField] private Color _activeTextColor;
    [SerializeField] private Color _noFundsColor;

    /// <summary>
    /// Set only by Initialize and used as the sole payload of TroopButtonClicked, so a click before
    /// Initialize reports the enum's default value.
    /// </summary>
    private EntityType _entityType;

    public event Action<EntityType> TroopButtonClicked;

    /// <summary>
    /// Order matters. UpdateLaboratoryLevelText hides the inactive level panel.
    /// SetArmyEntityUpgradable then sets the price color and shows that panel when the unit is not
    /// upgradable. SetArmyEntityNotInProgress can force the inactive look. UpdateArmyUpgradeCost
    /// runs last, so its no-funds color overrides every earlier color choice.
    /// </summary>
    internal void Initialize(ArmyResearchView.ViewData viewData)
    {
        this._entityType = viewData.Type;

        this.UpdateLevelText(viewData.Level);

        this.SetArmyEntityUnlocked(!viewData.Locked);
        this.UpdateArmyEntityIcon(viewData.EntityIcon);

        this.UpdateLaboratoryLevelText(viewData.LevelRequired, viewData.LevelMaxed);
        this.SetArmyEntityUpgradable(viewData.Upgradable);
        this.SetArmyEntityNotInProgress(viewData.NotInProgress);
        UpdateArmyUpgradeCost(viewData.Price, viewData.CurrencyIcon, viewData.IsAffordable);
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable so that re-enabling the item does not add the same
        // handler again and raise the event twice per click.
        _troopButton.onClick.AddListener(this.HandleTroopButtonClicked);
    }

    void OnDisable()
    {
        _troopButton.onClick.RemoveListener(this.HandleTroopButtonClicked);
    }

    void HandleTroopButtonClicked()
    {
        // Raising is skipped when nothing has subscribed, since invoking a null delegate would
        // throw.
        if (this.TroopButtonClicked != null)
        {
            this.TroopButtonClicked(this._entityType);
        }
    }

    public void UpdateLaboratoryLevelText(int level, bool maxLevelReached)
    {
        if (maxLevelReached)
        {
            this._laboratoryTextField.text = "Max Level Reached";
        }
        else
        {
            this._laboratoryTextField.text = string.Format("Level {0} Laboratory Required", level);
        }

        // Always hidden here; the upgradable and not-in-progress setters that Initialize calls
        // afterwards decide whether it is shown again.
        this._inactiveLevelPanel.gameObject.SetActive(false);
    }

    public void UpdateLevelText(int level)
    {
        // Stored levels are shown one higher, so a level of 0 is displayed as "1" and a level of 4
        // as "5".
        this._levelTextField.text = string.Format("{0}", (level + 1));
    }

    public void UpdateArmyUpgradeCost(int price, Sprite icon, bool isAffordable)
    {
        this._priceTextField.text = price.ToSpaceString();
        this._currencyIco.sprite = icon;
        // Only the unaffordable case writes a color; when affordable, the color chosen earlier by
        // the upgradable or not-in-progress setters is kept.
        if (!isAffordable)
        {
            this._priceTextField.color = this._noFundsColor;
        }
    }

    internal void SetArmyEntityUnlocked(bool state)
    {
        this._unlockedPanel.gameObject.SetActive(state);
        this._lockedPanel.gameObject.SetActive(!state);
    }

    internal void SetArmyEntityUpgradable(bool state)
    {
        this._activeEntityPanel.gameObject.SetActive(state);
        this._deactiveEntityPanel.gameObject.SetActive(!state);

        this._inactiveBackground.gameObject.SetActive(!state);
        this._activeBackground.gameObject.SetActive(state);

        this._inactiveLevelPanel.gameObject.SetActive(!state);

        this._priceTextField.color = state ? _activeTextColor : _inactiveTextColor;
    }

    internal void SetArmyEntityNotInProgress(bool state)
    {
        // Only a true value changes anything. It forces the inactive background, shows the
        // inactive level panel and dims the price, overriding what SetArmyEntityUpgradable set.
        // False leaves that state untouched.
        if (state)
        {
            this._inactiveBackground.gameObject.SetActive(state);
            this._activeBackground.gameObject.SetActive(!state);
            this._inactiveLevelPanel.gameObject.SetActive(state);
            this._priceTextField.color = _inactiveTextColor;
        }
    }

    internal void SetArmyEntityCurrentlyUpgrading(bool upgrading)
    {
    }

    /// <summary>
    /// Both images get the same sprite, so the locked and unlocked panels picture the same unit.
    /// </summary>
    internal void UpdateArmyEntityIcon(Sprite icon)
    {
        this._troopIco.sprite = icon;
        this._lockedTroopIco.sprite = icon;
    }
}
