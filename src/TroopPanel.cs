/*
 * Represents one troop entry in the training list. Initialize copies a TroopPanelData into the
 * icons, level text, price text and price colour, and switches the locked/unlocked and
 * active/inactive sub-panels. While the panel is enabled, it raises clicks from the repeatable
 * troop button, the info button and the locked button as events. Each event carries the entity
 * type stored by the last Initialize call. The repeatable button also supplies a count. Invalidate
 * and InitializeTimeMap pass straight through to that button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;

public class TroopPanel : MonoBehaviour
{
	/// <summary>
	/// Raised with the stored entity type and the count that the repeatable button reports through
	/// its OnClick.
	/// </summary>
	public event Action<EntityType,int> TroopButtonClicked;
    public event Action<EntityType> LockedTroopButtonClicked;
    public event Action<EntityType> InfoButtonClicked;

    [SerializeField]
    private Image _troopIco;
    [SerializeField]
    private Image _lockedTroopIco;
    [SerializeField]
    private TextMeshProUGUI _levelTextField;
    [SerializeField]
    private Button _infoButton;
    [SerializeField]
    private Image _currencyIco;
    [SerializeField]
    private TextMeshProUGUI _priceTextField;
    [SerializeField]
    private Button _lockedButton;
    [SerializeField]
    private RepeatableClickButton _repeatableTroopClickButton;

    [Header("Transforms")]
    [SerializeField]
    private Transform _lockedTroopPanel;
    [SerializeField]
    private Transform _unlockedTroopPanel;
    [SerializeField]
    private Transform _inactivePanel;
    [SerializeField]
    private Transform _activePanel;
    [SerializeField]
    private Transform _levelActive;
    [SerializeField]
    private Transform _levelInactive;
    [SerializeField]
    private Transform _lockedInfoBackground;
    [Header("Colors")]
    [SerializeField]
    private Color _activeTextColor;
    [SerializeField]
    private Color _inactiveTextColor;
    [SerializeField]
    private Color _notEnoughFundsTextColor;

    /// <summary>
    /// Written only in Initialize, and it is the payload of all three events, so a click before
    /// Initialize reports the default EntityType value.
    /// </summary>
    private EntityType _entityType;
    private EntityInfoViewImmutableModel _entityInfoImmutableModel;

    #region Prefab events
    /// <summary>
    /// Subscriptions are paired with OnDisable, so a disabled panel forwards no clicks and enabling
    /// it again does not add a second handler.
    /// </summary>
    private void OnEnable()
    {
        _repeatableTroopClickButton.OnClick += HandleTroopButtonClicked;
        _infoButton.onClick.AddListener(HandleInfoButtonClicked);
        _lockedButton.onClick.AddListener(HandleLockedButtonClicked);
    }

    private void OnDisable()
    {
        _repeatableTroopClickButton.OnClick -= HandleTroopButtonClicked;
        _infoButton.onClick.RemoveListener(HandleInfoButtonClicked);
        _lockedButton.onClick.RemoveListener(HandleLockedButtonClicked);
    }

    /// <summary>
    /// The count is passed on unchanged, and the event is skipped when nothing is subscribed.
    /// </summary>
    private void HandleTroopButtonClicked(int count)
    {
        if (TroopButtonClicked != null)
        {
            TroopButtonClicked(_entityType, count);
        }
    }

    private void HandleInfoButtonClicked()
    {
        if (InfoButtonClicked != null)
        {
            InfoButtonClicked(_entityType);
        }
    }

    private void HandleLockedButtonClicked()
    {
        if (LockedTroopButtonClicked != null)
        {
            LockedTroopButtonClicked(_entityType);
        }
    }
    #endregion

    /// <summary>
    /// Locked and Active are applied independently. Locked shows the locked panel and its info
    /// background and hides the unlocked panel. Active picks the active or inactive panel and level
    /// display. Both icons get the same sprite, so the visible variant always shows the troop.
    /// </summary>
    public void Initialize(TroopPanelData data)
    {
        _troopIco.sprite = data.Icon;
        _lockedTroopIco.sprite = data.Icon;
        _entityType = data.Type;
        _levelTextField.text = data.Level.ToString();
        SetTroopPrice(data.Active, data.IsAffordable, data.Price);
        SetCurrencyIcon(data.CurrencyIcon);
        _lockedTroopPanel.gameObject.SetActive(data.Locked);
        _unlockedTroopPanel.gameObject.SetActive(!data.Locked);
        _activePanel.gameObject.SetActive(data.Active);
        _inactivePanel.gameObject.SetActive(!data.Active);
        _lockedInfoBackground.gameObject.SetActive(data.Locked);
        _levelActive.gameObject.SetActive(data.Active);
        _levelInactive.gameObject.SetActive(!data.Active);
    }

    /// <summary>
    /// Inactive takes priority over affordability. For example, active=false gives the inactive
    /// colour whatever isAffordable is, and active=true with isAffordable=false gives the
    /// not-enough-funds colour. The text is always set from price.ToSpaceString().
    /// </summary>
    private void SetTroopPrice(bool active, bool isAffordable, int price)
    {
        _priceTextField.text = price.ToSpaceString();
        if(!active)
        {
            _priceTextField.color = _inactiveTextColor;
        }
        else
        {
            if(!isAffordable)
            {
                _priceTextField.color = _notEnoughFundsTextColor;
            }
            else
            {
                _priceTextField.color = _activeTextColor;
            }

        }
    }
        
    private void SetCurrencyIcon(Sprite sprite)
    {
        _currencyIco.sprite = sprite;
    }

    public void Invalidate() {
        _repeatableTroopClickButton.InvalidateCoroutine();
    }

    /// <summary>
    /// The dictionary is handed to the button as is, so it maps click counts to ClickRate values
    /// for the repeat behaviour.
    /// </summary>
    public void InitializeTimeMap(Dictionary<int, ClickRate> timeMap) {
      _repeatableTroopClickButton.SetTimeMap(timeMap);
    }
}
