/*
 * Shows the speed-up target in the panel header. Each Render copies the icon, name, description,
 * timer text, free-time text and progress fill straight from ViewData. The single button raises
 * "FREE_SPEEDUP", and two separate flags decide whether it is visible and whether it can be
 * clicked.
 */
using jalnemex.core.ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

	public class SpeedupPanelHat : UIView<SpeedupPanelHat.ViewData>
	{[SerializeField] protected Image Ico;

		[SerializeField] protected TextMeshProUGUI NameTextField ;

		[SerializeField] protected TextMeshProUGUI TimeTextField ;
		
		[SerializeField] protected TextMeshProUGUI FreeTimeLeft;

		[SerializeField] protected Image ProgressImage;

		[SerializeField] protected TextMeshProUGUI DescriptionTextField ;

		[SerializeField] protected Button SpeedUpButton;
		
		[SerializeField] protected GameObject FreeInactiveBackground;

		private void Awake()
		{
			SpeedUpButton.TrySubscribe(this, "FREE_SPEEDUP");
		}

		public override void Render()
		{
			Ico.TrySetSprite(State.Icon);
			NameTextField.TrySetText(State.Name);
			FreeTimeLeft.TrySetText(State.FreeTimeText);
			DescriptionTextField.TrySetText(State.DescriptionText);
			TimeTextField.TrySetText(State.TimerText);
			ProgressImage.fillAmount = State.FillAmount;

			// When the free speed-up is not active, the inactive background shows and the button
			// stays visible but cannot be clicked. SpeedupEnabled alone decides whether the button
			// is shown at all.
			FreeInactiveBackground.TrySetActive(!State.FreeSpeedupActive);
			SpeedUpButton.TrySetInteractable(State.FreeSpeedupActive);
			SpeedUpButton.TrySetGameObjectActive(State.SpeedupEnabled);
			Ico.TrySetGameObjectActive(State.IconActive);
		}

		public struct ViewData
		{
			public Sprite Icon;
			public string Name;
			public string DescriptionText;
			public string FreeTimeText;
			public string TimerText;
			public float FillAmount;
			public bool FreeSpeedupActive;
			public bool SpeedupEnabled;
			public bool IconActive;
		}
	}
