/*
 * Popup view for upgrading one research, filled through its setters (texts, prices, icons, colors,
 * panel states) and reporting clicks through six button events. OnEnable wires the buttons and
 * hides the completed marker, and OnDisable unwires them. The background button raises
 * CloseButtonClicked just like the close button. SetImprovementDescriptions fills one
 * ResearchItemLevelPanel per ResearchLevelViewData and instantiates rows from a prefab only when
 * the kept list is too short.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.ui;
using jalnemex.strategy.scene.userInterface;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
	public class ResearchUpgradeView : SoundView
	{
		/// <summary>
		/// Row prefab for the level list. SetImprovementDescriptions reads ResearchItemLevelPanel
		/// from its root object, so the prefab needs that component there.
		/// </summary>
		[SerializeField]
		private GameObject researchLevelItemObject;

		[Header("Button")]
		[SerializeField]
		private Button closeButton;

		[SerializeField]
		private Button backButton;

		/// <summary>
		/// Wired to the same handler as closeButton, so a click on the backdrop also raises
		/// CloseButtonClicked.
		/// </summary>
		[SerializeField]
		private Button backgroundButton;

		[SerializeField]
		private Button researchButton;

		[SerializeField]
		private Button instantResearchButton;

		[SerializeField]
		private Button finishButtonButton;

		[SerializeField]
		private Button speedUpButton;

		[Header("Button info")]
		[SerializeField]
		private TextMeshProUGUI researchButtonText;

		[SerializeField]
		private TextMeshProUGUI finishNowButtonText;

		[SerializeField]
		private TextMeshProUGUI instantButtonText;

		[SerializeField]
		private TextMeshProUGUI instantButtonTitleText;

		[SerializeField]
		private TextMeshProUGUI researchButtonTitleText;

		[Header("Button Icons")]
		[SerializeField]
		private Image ResearchIcon;

		[SerializeField]
		private Image InstantIcon;

		[SerializeField]
		private Sprite InstantActive;

		[SerializeField]
		private Sprite InstantInactive;

		[SerializeField]
		private Sprite ResearchActive;

		[SerializeField]
		private Sprite ResearchInactive;

		[SerializeField]
		private Image CurrencyIcon;

		[SerializeField]
		private Image InstantCurrencyIcon;

		/// <summary>
		/// Shown instead of speedUpButton; SetFreeFinishActive keeps exactly one of the two
		/// visible.
		/// </summary>
		[SerializeField]
		private GameObject freeFinishPanel;

		[Header("Bonus")]
		[SerializeField]
		private TextMeshProUGUI currentLevelBonus;

		[SerializeField]
		private TextMeshProUGUI nextLevelBonus;

		[Header("Basic info")]
		[SerializeField]
		private TextMeshProUGUI descriptionText;

		[SerializeField]
		private TextMeshProUGUI headerText;

		[SerializeField]
		private TextMeshProUGUI powerAmount;

		[SerializeField]
		private TextMeshProUGUI timeText;

		[SerializeField]
		private TextMeshProUGUI warningText;

		[SerializeField]
		private Image researchImage;

		[Header("Transforms")]
		[SerializeField]
		private Transform improvementContainer;

		[SerializeField]
		private GameObject UpgradeCompleted;

		[SerializeField]
		private Transform activeButtonImage;

		[SerializeField]
		private Transform normalStatePanel;

		[SerializeField]
		private Transform inProgressPanel;

		[SerializeField]
		private Transform inactiveButtonImage;

		[SerializeField]
		private Transform activeInstantButtonImage;

		[SerializeField]
		private Transform inactiveInstantButtonImage;

		[SerializeField]
		private Transform arrowPanel;

		[SerializeField]
		private Transform nextLevelBonusPanel;

		/// <summary>
		/// _notEnoughFundsColor is used only by SetCanAfford, while the other two colors grey out
		/// or restore labels in both price setters.
		/// </summary>
		[Header("Colors")]
		[SerializeField]
		private Color _notEnoughFundsColor;

		[SerializeField]
		private Color _inactiveColor;

		[SerializeField]
		private Color _activeColor;

		/// <summary>
		/// Holds one panel per level row, matched by index to the list passed to
		/// SetImprovementDescriptions; rows are added here but never removed.
		/// </summary>
		private List<ResearchItemLevelPanel> researchImprovementPanels;

		/// <summary>
		/// Each event is raised by one button handler below, and the handlers skip the call when
		/// nothing is subscribed.
		/// </summary>
		public event Action CloseButtonClicked;

		public event Action BackButtonClicked;

		public event Action ResearchButtonClicked;

		public event Action InstantButtonClicked;

		public event Action FinishButtonClicked;

		public event Action SpeedUpButtonClicked;

		protected override void OnEnable()
		{
			base.OnEnable();
			((UnityEvent)closeButton.onClick).AddListener(OnCloseButtonClicked);
			((UnityEvent)backButton.onClick).AddListener(OnBackButtonClicked);
			((UnityEvent)backgroundButton.onClick).AddListener(OnCloseButtonClicked);
			((UnityEvent)researchButton.onClick).AddListener(OnResearchButtonClicked);
			((UnityEvent)instantResearchButton.onClick).AddListener(OnInstantButtonClicked);
			((UnityEvent)finishButtonButton.onClick).AddListener(OnFinishButtonClicked);
			((UnityEvent)speedUpButton.onClick).AddListener(OnSpeedUpButtonClicked);
			// Every enable starts with the completed marker hidden, whatever state the view was
			// left in.
			UpgradeCompletedState(state: false);
			// The row list is created on the first enable and kept, so rows instantiated earlier
			// under improvementContainer stay tracked and a later SetImprovementDescriptions
			// call reuses them.
			if (researchImprovementPanels == null)
			{
				researchImprovementPanels = new List<ResearchItemLevelPanel>();
			}
		}

		/// <summary>
		/// Removes exactly the listeners OnEnable added, so re-enabling does not stack duplicate
		/// handlers on the buttons.
		/// </summary>
		protected override void OnDisable()
		{
			base.OnDisable();
			((UnityEvent)closeButton.onClick).RemoveListener(OnCloseButtonClicked);
			((UnityEvent)backButton.onClick).RemoveListener(OnBackButtonClicked);
			((UnityEvent)backgroundButton.onClick).RemoveListener(OnCloseButtonClicked);
			((UnityEvent)researchButton.onClick).RemoveListener(OnResearchButtonClicked);
			((UnityEvent)instantResearchButton.onClick).RemoveListener(OnInstantButtonClicked);
			((UnityEvent)finishButtonButton.onClick).RemoveListener(OnFinishButtonClicked);
			((UnityEvent)speedUpButton.onClick).RemoveListener(OnSpeedUpButtonClicked);
		}

		private void OnCloseButtonClicked()
		{
			if (this.CloseButtonClicked != null)
			{
				this.CloseButtonClicked();
			}
		}

		private void OnBackButtonClicked()
		{
			if (this.BackButtonClicked != null)
			{
				this.BackButtonClicked();
			}
		}

		private void OnResearchButtonClicked()
		{
			if (this.ResearchButtonClicked != null)
			{
				this.ResearchButtonClicked();
			}
		}

		private void OnInstantButtonClicked()
		{
			if (this.InstantButtonClicked != null)
			{
				this.InstantButtonClicked();
			}
		}

		private void OnFinishButtonClicked()
		{
			if (this.FinishButtonClicked != null)
			{
				this.FinishButtonClicked();
			}
		}

		private void OnSpeedUpButtonClicked()
		{
			if (this.SpeedUpButtonClicked != null)
			{
				this.SpeedUpButtonClicked();
			}
		}

		internal void SetHeader(string text)
		{
			headerText.text = text;
		}

		internal void SetCurrencyIcon(Sprite currencyIcon)
		{
			CurrencyIcon.sprite = currencyIcon;
		}

		internal void SetPower(int power)
		{
			// Always prefixed with a plus sign, so SetPower(250) shows "+" followed by
			// ToSpaceString's form of 250.
			powerAmount.text = $"+{power.ToSpaceString()}";
		}

		internal void SetInstantCurrency(Sprite currencyIcon)
		{
			InstantCurrencyIcon.sprite = currencyIcon;
		}

		internal void SetPrice(int researchPrice)
		{
			researchButtonText.text = researchPrice.ToSpaceString();
		}

		internal void SetInstantPrice(int instantPrice)
		{
			instantButtonText.text = instantPrice.ToSpaceString();
		}

		internal void SetFreeFinishActive(bool state)
		{
			freeFinishPanel.SetActive(state);
			((Component)speedUpButton).gameObject.SetActive(!state);
		}

		internal void SetFinishNowPrice(int finishPrice)
		{
			finishNowButtonText.text = finishPrice.ToSpaceString();
		}

		internal void SetImprovement(string currentLevel, string nextLevel)
		{
			currentLevelBonus.text = currentLevel;
			nextLevelBonus.text = nextLevel;
		}

		/// <summary>
		/// Only ever switches the label to _notEnoughFundsColor. Passing true keeps whatever color
		/// is already there, so call this after SetPriceInactive, which would otherwise overwrite
		/// the warning color.
		/// </summary>
		internal void SetCanAfford(bool state)
		{
			((Graphic)researchButtonText).color = (state ? ((Graphic)researchButtonText).color : _notEnoughFundsColor);
		}

		/// <summary>
		/// A state of true means inactive: the label, title and icon take the inactive look, and
		/// false restores _activeColor and the active sprite.
		/// </summary>
		internal void SetPriceInactive(bool state)
		{
			((Graphic)researchButtonText).color = (state ? _inactiveColor : _activeColor);
			((Graphic)researchButtonTitleText).color = (state ? _inactiveColor : _activeColor);
			ResearchIcon.sprite = (state ? ResearchInactive : ResearchActive);
		}

		public void SetTime(string time)
		{
			timeText.text = time;
		}

		/// <summary>
		/// Price texts are cleared only when state is true. Passing false does not restore them, so
		/// SetPrice and SetInstantPrice must run again.
		/// </summary>
		public void SetMaxLevelReached(bool state)
		{
			((Component)arrowPanel).gameObject.SetActive(!state);
			((Component)nextLevelBonus).gameObject.SetActive(!state);
			if (state)
			{
				researchButtonText.text = string.Empty;
				instantButtonText.text = string.Empty;
			}
		}

		internal void SetIcon(string path)
		{
			// Loads from a Resources folder on each call. A path with no Sprite asset makes
			// Resources.Load return null, which leaves the image without a sprite.
			researchImage.sprite = Resources.Load<Sprite>(path);
		}

		internal void SetDescription(string text)
		{
			descriptionText.text = text;
		}

		internal void SetWarningText(string text)
		{
			warningText.text = text;
		}

		internal void UpgradeCompletedState(bool state)
		{
			UpgradeCompleted.TrySetActive(state);
		}

		internal void SetResearchInProgress(bool state)
		{
			((Component)normalStatePanel).gameObject.SetActive(!state);
			((Component)inProgressPanel).gameObject.SetActive(state);
		}

		/// <summary>
		/// Only swaps the two images. Button.interactable is not touched here, so clicks still
		/// reach OnResearchButtonClicked unless the button is disabled elsewhere.
		/// </summary>
		internal void SetUpgradeButtonInteractable(bool isInteractable)
		{
			((Component)activeButtonImage).gameObject.SetActive(isInteractable);
			((Component)inactiveButtonImage).gameObject.SetActive(!isInteractable);
		}

		/// <summary>
		/// Same image swap as the upgrade button, plus the instant price colors and the instant
		/// icon sprite.
		/// </summary>
		internal void SetInstantUpgradeButtonInteractable(bool isInteractable)
		{
			((Component)activeInstantButtonImage).gameObject.SetActive(isInteractable);
			((Component)inactiveInstantButtonImage).gameObject.SetActive(!isInteractable);
			((Graphic)instantButtonText).color = (isInteractable ? _activeColor : _inactiveColor);
			((Graphic)instantButtonTitleText).color = (isInteractable ? _activeColor : _inactiveColor);
			InstantIcon.sprite = (isInteractable ? InstantActive : InstantInactive);
		}

		/// <summary>
		/// Requires OnEnable to have run once, because the row list is created there and is null
		/// before that.
		/// </summary>
		internal void SetImprovementDescriptions(List<ResearchLevelViewData> datas)
		{
			// First pass grows the row list to datas.Count. The check is re-read on every
			// iteration, so with 2 existing rows and 5 entries, the first three iterations add one
			// row each and the last two add nothing.
			for (int i = 0; i < datas.Count; i++)
			{
				if (researchImprovementPanels.Count < datas.Count)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(researchLevelItemObject);
					// SetParent keeps the world position by default, so the local position and
					// scale are reset below to put the row at the container origin with unit
					// scale.
					gameObject.transform.SetParent(improvementContainer);
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localScale = Vector3.one;
					ResearchItemLevelPanel component = gameObject.GetComponent<ResearchItemLevelPanel>();
					researchImprovementPanels.Add(component);
				}
			}
			// Second pass fills row j from datas[j]. Rows beyond datas.Count keep their old
			// content and stay as they are, and an empty list changes nothing.
			for (int j = 0; j < datas.Count; j++)
			{
				ResearchLevelViewData item = datas[j];
				ResearchItemLevelPanel researchItemLevelPanel = researchImprovementPanels[j];
				researchItemLevelPanel.Initialize(item);
			}
		}
	}
}
