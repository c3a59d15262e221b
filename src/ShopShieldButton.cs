/*
 * Shows one shield offer in the shop and turns a press of its purchase button into a
 * PurchaseShieldSignal that carries the shield type. SetShield copies a ShopShieldButtonViewData
 * into the front panel (name, icons, price, cooldown) and the back panel (name, description). It
 * also picks the colors and locked visuals from the Locked, CooldownOff and CanAfford flags. The
 * panels flip through their own signals: the front panel's info button shows the back, and the
 * back panel's button returns to the front.
 */
using System;
using strange.extensions.signal.impl;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.shield;
using UnityEngine;
using UnityEngine.UI;

public class ShopShieldButton : MonoBehaviour
{
    /// <summary>
    /// SetShield sets this from the view data, and every purchase click sends it. The view also
    /// reads it to look up this button's purchase record.
    /// </summary>
    public ShieldType Type;

	public Signal<ShieldType> PurchaseShieldSignal = new Signal<ShieldType>();

	[SerializeField] private Transform Background;
	[SerializeField] private Image BackgroundImage;
	[SerializeField] private Transform BackgroundLocked;

	[SerializeField] private Transform _frontPanelTransform;
	[SerializeField] private ShopShieldButtonFrontPanel _shopShieldButtonFrontPanel;
	[SerializeField] private Transform _backPanelTransform;
	[SerializeField] private ShopShieldButtonBackPanel _shopShieldButtonBackPanel;


	[SerializeField] private Button _purchaseButton;

	[Header("InfoBackgrounds")]
	[SerializeField] private GameObject InfoUnlocked;
	[SerializeField] private GameObject InfoLocked;

	[Header("Colors")]
	[SerializeField] private Color _nonActiveColor;
	[SerializeField] private Color _notEnoughMoneyColor;
	[SerializeField] private Color _activeColor;

    public bool HightPrice;

	public bool Interactable
	{
		get
		{
			return _purchaseButton.interactable;
		}
		set
		{
			_purchaseButton.interactable = value;
		}
	}

	/// <summary>
	/// Each enable starts on the front panel, whichever side was showing when the object was
	/// disabled.
	/// </summary>
	private void OnEnable()
	{
		_shopShieldButtonFrontPanel.InfoButtonClicked.AddListener(HandleInfoButtonClicked);
		_shopShieldButtonBackPanel.ButtonClicked.AddListener(HandleBackPanelButtonClicked);
		_purchaseButton.onClick.AddListener(OnPurchaseButtonClick);

		_frontPanelTransform.gameObject.SetActive(true);
		_backPanelTransform.gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		_shopShieldButtonFrontPanel.InfoButtonClicked.RemoveListener(HandleInfoButtonClicked);
		_shopShieldButtonBackPanel.ButtonClicked.RemoveListener(HandleBackPanelButtonClicked);
		_purchaseButton.onClick.RemoveListener(OnPurchaseButtonClick);
	}

	internal void SetShield(ShopShieldButtonViewData data)
	{
		Type = data.ShieldType;

		Color priceColor = Color.white;
		// A shield that is still cooling down is drawn just like a locked one. The two differ only
		// in which alert the view wires to the click.
		bool isLocked = data.Locked || !data.CooldownOff;
		Sprite iconSprite = data.Icon;

		SetName(data.Name);

		SetBackgroundImage(data.Background);
		SetInfoText(data.Description);
		SetCooldownText(data.Cooldown);
		SetLocked(isLocked);

		// Locked takes precedence over affordability. A locked shield the player could afford
		// still gets _nonActiveColor, and _notEnoughMoneyColor appears only on an available shield
		// priced above the balance.
		if (isLocked)
		{
			priceColor = _nonActiveColor;
		}
		else if (!data.CanAfford)
		{
			priceColor = _notEnoughMoneyColor;
		}
		else
		{
			priceColor = _activeColor;
		}

		SetIcoSprite(iconSprite);
		SetDisabledIcoSprite(data.GreyIcon);
		SetPrice(data.Price, priceColor, data.CurrencyIcon);
	}

	private void OnPurchaseButtonClick()
	{
		if(PurchaseShieldSignal != null)
			PurchaseShieldSignal.Dispatch(Type);
	}

	private void HandleInfoButtonClicked()
	{
		_frontPanelTransform.gameObject.SetActive(false);
		_backPanelTransform.gameObject.SetActive(true);
	}

	private void HandleBackPanelButtonClicked()
	{
		_frontPanelTransform.gameObject.SetActive(true);
		_backPanelTransform.gameObject.SetActive(false);
	}

	private void SetPrice(int amount, Color color, Sprite icon)
	{
		_shopShieldButtonFrontPanel.SetPrice(amount, color, icon);
	}

	private void SetName(string name)
	{
		_shopShieldButtonFrontPanel.SetName(name);
		_shopShieldButtonBackPanel.SetName(name);
	}

	private void SetBackgroundImage(Sprite image)
	{
		BackgroundImage.sprite = image;
	}

	private void SetIcoSprite(Sprite icon)
	{
		_shopShieldButtonFrontPanel.SetIcoSprite(icon);
	}

	private void SetDisabledIcoSprite(Sprite icon)
	{
		_shopShieldButtonFrontPanel.SetIcoDisabledSprite(icon);
	}

	/// <summary>
	/// Public because the view rewrites this text once per second with the remaining repurchase
	/// time.
	/// </summary>
	public void SetCooldownText(string timeText)
	{
		_shopShieldButtonFrontPanel.SetCooldownText(timeText);
	}

	private void SetInfoText(string text)
	{
		_shopShieldButtonBackPanel.SetInfoText(text);
	}

	/// <summary>
	/// Each pair of objects is toggled in opposite directions, so one background and one info
	/// background is active in either state.
	/// </summary>
	private void SetLocked(bool state)
	{
		BackgroundLocked.gameObject.SetActive(state);
		Background.gameObject.SetActive(!state);
		_shopShieldButtonFrontPanel.SetDisabledShieldState(state);

		InfoUnlocked.SetActive(!state);
		InfoLocked.SetActive(state);

		_shopShieldButtonFrontPanel.SetCooldownTextColor(state ? _nonActiveColor : _activeColor);
	}
}
