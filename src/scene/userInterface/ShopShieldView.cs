/*
 * Collects the shop shield buttons among its children and decides what each click does from the
 * shield's state. Available shields raise ShieldButtonClickSignal; locked and cooling ones raise
 * DisplayAlertSignal with a matching alert type. A coroutine fires SecondPassed once per second so
 * the mediator can refresh countdowns through UpdateShieldsCooldownTime. Disabling the view clears
 * the button listeners and stops the tick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using jalnemex.strategy.shield;
using jalnemex.strategy.alerts;
using jalnemex.strategy.sound;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace jalnemex.strategy.scene.userInterface
{
	public class ShopShieldView : SoundView 
	{
		public Action<ShieldType> ShieldButtonClickSignal;
		public Action<ShieldType, AlertMessageType> DisplayAlertSignal;
		public event Action MenuButtonClicked;
		public event Action CloseButtonClicked;
		public event Action SecondPassed;

		[SerializeField]
		private Button menuButton;

		[SerializeField]
		private Button closeButton;

		[SerializeField]
		private TextMeshProUGUI HeaderText;

		/// <summary>
		/// Holds the listener currently attached to each button's PurchaseShieldSignal, matching
		/// shieldButtons by index. SetShields uses it to detach the old listener before attaching a
		/// new one; without it, repeated calls would stack handlers and one click would fire
		/// several.
		/// </summary>
		private Action<ShieldType>[] _shieldBuyActions;

		private ShopShieldButton[] shieldButtons;
		public bool CoroutineActive;

		private IEnumerator UpdateEverySecond()
		{
			// SecondPassed fires immediately when the loop starts, then after each one-second
			// wait, until the view's coroutines are stopped.
			while (true)
			{
				if(SecondPassed != null)
					SecondPassed();
				yield return new WaitForSeconds(1f);
			}
		}

		/// <summary>
		/// CoroutineActive stops repeat calls from starting a second loop, which would fire
		/// SecondPassed twice per second.
		/// </summary>
		public void LaunchCoroutine()
		{
			if (!CoroutineActive)
			{
				CoroutineActive = true;
				StartCoroutine(UpdateEverySecond());
			}
		}

		public void EndCoroutine()
		{
			if (CoroutineActive)
			{
				// Stops every coroutine running on this view, not only the tick loop.
				StopAllCoroutines();
				CoroutineActive = false;
			}
		}

		private void Awake()
		{
			// Passing true includes inactive children, so buttons hidden in the scene are still
			// collected. Their hierarchy order decides which button shows which shield.
			shieldButtons = transform.GetComponentsInChildren<ShopShieldButton>(true);
			_shieldBuyActions = new Action<ShieldType>[shieldButtons.Length];
		}

		/// <summary>
		/// Shields are assigned by position, so the list must not be longer than shieldButtons. For
		/// example, with 5 buttons and 3 shields, buttons 0 to 2 get data and listeners, and
		/// buttons 3 and 4 are hidden.
		/// </summary>
		internal void SetShields(List<ShopShieldButtonViewData> shields)
		{
			int i = 0;
			foreach (ShopShieldButtonViewData shield in shields)
			{
				shieldButtons[i].SetShield(shield);

				if (_shieldBuyActions[i] != null)
				{
					shieldButtons[i].PurchaseShieldSignal.RemoveListener(_shieldBuyActions[i]);
				}

				// Locked is checked before cooldown, the same precedence the button uses for its
				// colors.
				if (shield.Locked)
				{
					_shieldBuyActions[i] = OnLockedShieldButtonClickSignal;
					shieldButtons[i].PurchaseShieldSignal.AddListener(OnLockedShieldButtonClickSignal);
				}
				else if (!shield.CooldownOff)
				{
					_shieldBuyActions[i] = OnCooldownShieldButtonClickSignal;
					shieldButtons[i].PurchaseShieldSignal.AddListener(_shieldBuyActions[i]);
				}
				else
				{
					_shieldBuyActions[i] = OnShieldButtonClickSignal;
					shieldButtons[i].PurchaseShieldSignal.AddListener(_shieldBuyActions[i]);
				}

				i++;
			}

			for (int j = 0; j < shieldButtons.Length; j++)
			{
				shieldButtons[j].gameObject.SetActive(j < shields.Count);
			}
		}

		internal void UpdateShieldsCooldownTime(Dictionary<ShieldType, ShieldImmutableModel> shields, Dictionary<ShieldType, ShieldPurchaseMutableModel> shieldPurchases, TimeViewExtension timeViewExtension)
		{
			foreach (ShopShieldButton shieldButton in shieldButtons)
			{
				// Buttons without a purchase record keep the full cooldown text written by
				// SetShields.
				if (shieldPurchases.ContainsKey(shieldButton.Type))
				{
					ShieldImmutableModel shield = shields[shieldButton.Type];
					shieldButton.SetCooldownText(timeViewExtension.DisplayTime(shieldPurchases[shieldButton.Type].GetShieldRepurchaseTimeSpanLeft(shield.CooldownInHours), 2, false, false));
				}
			}
		}

		public void SetHeader(string text)
		{
			HeaderText.text = text;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			menuButton.onClick.AddListener(OnMenuButtonClicked);
			closeButton.onClick.AddListener(OnCloseButtonClicked);
		}

		private void OnDisable()
		{
			for (int i = 0; i < shieldButtons.Length; i++)
			{
				// Clears every purchase listener on each button, including those SetShields
				// attached.
				shieldButtons[i].PurchaseShieldSignal.RemoveAllListeners();
			}

			menuButton.onClick.RemoveListener(OnMenuButtonClicked);
			closeButton.onClick.RemoveListener(OnCloseButtonClicked);
			EndCoroutine();
		}

		private void OnShieldButtonClickSignal(ShieldType shieldType)
		{
			Debug.LogError("OnShieldButtonClickSignal");
			if(ShieldButtonClickSignal != null)
				ShieldButtonClickSignal(shieldType);
		}

		private void OnLockedShieldButtonClickSignal(ShieldType shieldType)
		{
			Debug.LogError("OnLockedShieldButtonClickSignal");
			if(DisplayAlertSignal != null)
				DisplayAlertSignal(shieldType, AlertMessageType.ShieldLocked);
		}

		private void OnCooldownShieldButtonClickSignal(ShieldType shieldType)
		{
			Debug.LogError("OnCooldownShieldButtonClickSignal");
			if(DisplayAlertSignal != null)
				DisplayAlertSignal(shieldType, AlertMessageType.ShieldNotAvailable);
		}

		private void OnMenuButtonClicked()
		{
			if(MenuButtonClicked != null)
				MenuButtonClicked();
		}

		private void OnCloseButtonClicked()
		{
			if(CloseButtonClicked != null)
				CloseButtonClicked();
		}
	}
}
