/*
 * Shows one stash entry and turns its button clicks into events carrying the values the panel last
 * received. The caller fills the panel through the Set methods. SetValue stores the stash type,
 * value and currency type that the click actions later send, and SetCount decides which of the two
 * buttons is visible. Button listeners are added in OnEnable and removed in OnDisable, and every
 * click also plays the inherited count animation on the count text.
 */
using System;
using jalnemex.core.extensions;
using jalnemex.strategy.currency;
using jalnemex.strategy.playerStash;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StashItemPanel : AnimationCount
{
	[SerializeField] private Sprite _sprite1;
	[SerializeField] private Sprite _sprite2;
	[SerializeField] private Image _iconImage;
	[SerializeField] private TextMeshProUGUI NameText;
	[SerializeField] private TextMeshProUGUI ValueText;
	[SerializeField] private TextMeshProUGUI DescriptionText;
	[SerializeField] private TextMeshProUGUI CountText;
	[SerializeField] private TextMeshProUGUI PriceText;
	[SerializeField] private Button ActivateButton;
	[SerializeField] private Button BuyButton;
	
	/// <summary>
	/// Subscribers get the currency type and value from the last SetValue call. The field may be
	/// null, so it is checked before each invoke.
	/// </summary>
	public Action<CurrencyType, int> ActivateClicked;
	public Action<StashType> BuyClicked;	
	public bool ActionsAdded = false;	
	
	private int _count;
	private StashType _stashType;
	private CurrencyType _currencyType;
	private int _value;

	/// <summary>
	/// Adding and removing the listeners in this pair means each enable adds exactly one listener
	/// per button, so clicks do not fire twice after the panel is toggled.
	/// </summary>
	private void OnEnable()
	{
		ActivateButton.onClick.AddListener(OnActivateClick);
		BuyButton.onClick.AddListener(OnBuyClick);
	}

	private void OnDisable()
	{
		ActivateButton.onClick.RemoveListener(OnActivateClick);
		BuyButton.onClick.RemoveListener(OnBuyClick);
	}
	
	private void OnActivateClick()
	{
		if (ActivateClicked != null)
		{
			ActivateClicked(_currencyType, _value);
		}
		// The animation runs even when nobody subscribes to the action.
		AnimateCount(true, CountText.transform);
	}

	private void OnBuyClick()
	{
		if (BuyClicked != null)
		{
			BuyClicked(_stashType);
		}
		AnimateCount(true, CountText.transform);
	}
	
	public void SetName(string name)
	{
		NameText.text = name;
	}
	
	/// <summary>
	/// Call this before any click so the actions carry real data. A currency other than Gold or
	/// Water leaves the icon showing its previous sprite.
	/// </summary>
	public void SetValue(StashType stashType, int value, CurrencyType type)
	{
		ValueText.text = value.ToSpaceString();
		_stashType = stashType;
		_value = value;
		_currencyType = type;
		
		if (type == CurrencyType.Gold)
		{
			_iconImage.sprite = _sprite1;
		}
		else if (type == CurrencyType.Water)
		{
			_iconImage.sprite = _sprite2;
		}
	}
	
	public void SetDescription(string description)
	{
		DescriptionText.text = description;
	}

	/// <summary>
	/// countFormat is a composite format string, so "x{0}" with 3 gives "x3". Exactly one button is
	/// visible: a count of 0 or less shows Buy, and a positive count shows Activate.
	/// </summary>
	public void SetCount(string countFormat, int count)
	{
		_count = count;
		CountText.text = string.Format(countFormat, count);
		BuyButton.gameObject.SetActive(count <= 0);
		ActivateButton.gameObject.SetActive(count > 0);
	}
	
	public void SetPrice(int price)
	{
		PriceText.text = price.ToSpaceString();
	}
}
