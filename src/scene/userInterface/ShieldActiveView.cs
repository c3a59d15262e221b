/*
 * Holds the serialized widgets of the shield warning popup; the mediator listens to its buttons
 * and fills the text through SetDescription.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace jalnemex.strategy.scene.userInterface
{
    public class ShieldActiveView : SoundView
	{
		[SerializeField] public Button CloseButton;
        [SerializeField] public Button BackgroundButton;
		[SerializeField] public Button CancelButton;
		[SerializeField] public Button OkButton;
		[SerializeField] public TextMeshProUGUI description;

        public void SetDescription(string text)
        {
            description.text = text;
        }
	}
}
