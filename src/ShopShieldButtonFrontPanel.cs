/*
 * Front face of a shop shield button. It holds the name, the normal and disabled icons, the
 * cooldown text and a PricePanel, and raises InfoButtonClicked when its info button is pressed.
 * The owning ShopShieldButton calls these setters and listens to InfoButtonClicked to reveal the
 * back face.
 */
using strange.extensions.signal.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopShieldButtonFrontPanel : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI nameTextField;
	[SerializeField] private Image icoImage;
	[SerializeField] private Image icoDisabledImage;
	[SerializeField] private Transform cooldownPanel;

	[SerializeField] private Button infoButton;

	[SerializeField] private TextMeshProUGUI cooldownTextField;
	[SerializeField] private PricePanel pricePanel;

	public Signal InfoButtonClicked = new Signal();

	private void OnEnable() 
	{
		infoButton.onClick.AddListener(OnInfoButtonClick);
	}

	private void OnDisable()
	{
		infoButton.onClick.RemoveListener(OnInfoButtonClick);
	}

	private void OnInfoButtonClick()
	{
		if(InfoButtonClicked != null)
			InfoButtonClicked.Dispatch();
	}

	internal void SetPrice(int amount, Color color, Sprite sprite)
	{
		pricePanel.SetPrice(amount);
		pricePanel.SetIcoSprite(sprite);
		pricePanel.SetPriceColor(color);
	}

	internal void SetName(string name)
	{
		nameTextField.text = name;
	}

	internal void SetIcoSprite(Sprite ico)
	{
		icoImage.sprite = ico;
	}

	internal void SetIcoDisabledSprite(Sprite ico)
	{
		icoDisabledImage.sprite = ico;
	}

	/// <summary>
	/// This toggles only the disabled icon's object and leaves icoImage untouched.
	/// </summary>
	internal void SetDisabledShieldState(bool state)
	{
		icoDisabledImage.gameObject.SetActive(state);
	}

	internal void SetCooldownText(string text)
	{
		cooldownTextField.text = text;
	}

	internal void SetCooldownTextColor(Color color)
	{
		cooldownTextField.color = color;
	}

	/// <summary>
	/// Appends to the current cooldown text instead of replacing it, so repeated calls without
	/// SetCooldownText in between pile up the suffix.
	/// </summary>
	internal void SetCooldownType(string text)
	{
		cooldownTextField.text += text;
	}

	internal void SetCooldownPanelActive(bool state)
	{
		cooldownPanel.gameObject.SetActive(state);
	}
}
