/*
 * Reports shield-button and shop-button clicks, plus a once-a-second tick, as events to its
 * mediator. It also shows the time text, icon and effects it is given. CoroutineActive records
 * whether the tick should run. LaunchCoroutine and EndCoroutine change it only when the state
 * actually changes, and OnEnable restarts the tick while it is set.
 */
using System;
using System.Collections;
using jalnemex.core.ui;
using jalnemex.strategy.shield;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace jalnemex.strategy.scene.userInterface
{
	public class ShieldPanelView : strange.extensions.mediation.impl.View
	{
		[SerializeField] private TextMeshProUGUI _shieldTimeText;
		[SerializeField] private GameObject _shieldGlowFx;
		[SerializeField] private GameObject _shieldEyesFx;
		[SerializeField] private Button _shieldButton;
		[SerializeField] private Button _shieldShopButton;
		[SerializeField] private Image _shieldIcon;

		public event Action ToShopButtonClicked;
		public event Action ShieldButtonClicked;
		public event Action SecondPassed;
		public bool CoroutineActive;

		private void OnEnable()
		{
			_shieldButton.onClick.AddListener(this.OnShieldButtonClicked);
			_shieldShopButton.onClick.AddListener(this.OnShopButtonClicked);
			if (CoroutineActive)
				StartCoroutine(UpdateEverySecond());
		}

		/// <summary>
		/// StopAllCoroutines also ends the tick here; CoroutineActive stays true, so OnEnable
		/// restarts the tick after re-enabling.
		/// </summary>
		private void OnDisable()
		{
			_shieldButton.onClick.RemoveListener(this.OnShieldButtonClicked);
			_shieldShopButton.onClick.RemoveListener(this.OnShopButtonClicked);
			StopAllCoroutines();
		}

		private IEnumerator UpdateEverySecond()
		{
			while (true)
			{
				// The first tick fires at once, then one follows every second.
				if (this.SecondPassed != null)
					this.SecondPassed();

				yield return new WaitForSeconds(1f);
			}
		}

		public void LaunchCoroutine()
		{
			// Returning early keeps a second tick from running beside the first.
			if (CoroutineActive) return;
			
			CoroutineActive = true;
			StartCoroutine(UpdateEverySecond());
		}

		public void EndCoroutine()
		{
			if (CoroutineActive)
			{
				// StopAllCoroutines is enough here because the tick is the only coroutine started
				// in this class.
				StopAllCoroutines();
				CoroutineActive = false;
			}
		}

		private void OnShieldButtonClicked()
		{
			if (this.ShieldButtonClicked != null)
				this.ShieldButtonClicked();
		}

		private void OnShopButtonClicked()
		{
			if (this.ToShopButtonClicked != null)
				this.ToShopButtonClicked();
		}

		internal void UpdateShieldTimeLeft(string timeText)
		{
			_shieldTimeText.text = timeText;
		}

		internal void UpdateShieldIcon(Sprite shieldIcon)
		{
			_shieldIcon.sprite = shieldIcon;
		}

		internal void UpdateShieldAnimation(ShieldStateType type)
		{
			// Shield shows glow and eyes, Guard shows only the glow, and None shows neither; any
			// other value leaves the effects as they are.
			switch (type)
			{
				case ShieldStateType.Shield:
					_shieldGlowFx.TrySetActive(true);
					_shieldEyesFx.TrySetActive(true);
					break;
				case ShieldStateType.Guard:
					_shieldGlowFx.TrySetActive(true);
					_shieldEyesFx.TrySetActive(false);
					break;
				case ShieldStateType.None:
					_shieldGlowFx.TrySetActive(false);
					_shieldEyesFx.TrySetActive(false);
					break;
			}
		}
	}
}
