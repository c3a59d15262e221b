/*
 * Back face of a shop shield button that shows the shield's name and description. Its button press
 * is forwarded as ButtonClicked, which the owning ShopShieldButton uses to flip back to the front
 * face.
 */
using strange.extensions.signal.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopShieldButtonBackPanel : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI nameTextField;
	[SerializeField] private TextMeshProUGUI infoTextField;

	[SerializeField] private Button button;

	public Signal ButtonClicked = new Signal();

	private void OnEnable()
	{
		button.onClick.AddListener(OnButtonClicked);
	}

	private void OnDisable()
	{
		button.onClick.RemoveListener(OnButtonClicked);
	}

	private void OnButtonClicked()
	{
		if(ButtonClicked != null)
			ButtonClicked.Dispatch();
	}

	internal void SetName(string name)
	{
		nameTextField.text = name;
	}

	internal void SetInfoText(string text)
	{
		infoTextField.text = text;
	}
}
