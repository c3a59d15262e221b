/*
 * Renders one speed-up token row from ViewData: its texts, a time-unit icon, and speed-up and buy
 * buttons that raise "SPEEDUP" and "BUY". Every Render after the first plays a short punch-scale
 * on the count text. Disabling the object kills any punch still running.
 */
using DG.Tweening;
using jalnemex.core.extensions;
using jalnemex.core.ui;
using jalnemex.strategy.speedUpToken;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

	public class SpeedupPanelItem : UIView<SpeedupPanelItem.ViewData>
	{
		[SerializeField] private Sprite _minuteSprite;
		[SerializeField] private Sprite _hourSprite;
		[SerializeField] private Sprite _daySprite;
		
		[SerializeField] private Image _iconImage;

		[SerializeField] private TextMeshProUGUI NameText;

		[SerializeField] private TextMeshProUGUI TimeText;

		[SerializeField] private TextMeshProUGUI DescriptionText;

		[SerializeField] private TextMeshProUGUI CountText;

		[SerializeField] private TextMeshProUGUI PriceText;

		[SerializeField] private TextMeshProUGUI SpeedUpButtonTitle;

		[SerializeField] private Button SpeedUpButton;

		[SerializeField] private Button BuyButton;

		private Sequence _numberSequence;
		/// <summary>
		/// Set in Awake so that the first Render after creation skips the punch animation.
		/// </summary>
		private bool _dontAnimate;

		private void Awake()
		{
			SpeedUpButton.TrySubscribe(this, "SPEEDUP");
			BuyButton.TrySubscribe(this, "BUY");
			_dontAnimate = true;
		}

		private void OnDisable()
		{
			if (_numberSequence != null)
			{
				_numberSequence.Kill();
			}
		}

		public override void Render()
		{
			NameText.TrySetText(State.Name);
			DescriptionText.TrySetText(State.Description);
			CountText.TrySetText(State.CountText);
			PriceText.TrySetText(State.PriceText);
			AnimateCount();
			TimeText.TrySetText(State.TimeText); 
			// Only Minute, Hour and Day pick a sprite. Any other component leaves the previous
			// sprite in place.
			switch (State.ActiveComponent)
			{
				case DateTimeComponent.Minute:
					_iconImage.sprite = _minuteSprite;
					break;
				case DateTimeComponent.Hour:
					_iconImage.sprite = _hourSprite;
					break;
				case DateTimeComponent.Day:
					_iconImage.sprite = _daySprite;
					break;
			}
			// The speed-up button's caption comes from BuyButtonText.
			SpeedUpButtonTitle.TrySetText(State.BuyButtonText);
			BuyButton.TrySetGameObjectActive(State.CanBuy);
			SpeedUpButton.TrySetGameObjectActive(State.CanSpeedup);
		}

		public void AnimateCount()
		{
			if (!_dontAnimate)
			{
				// No new punch starts while a sequence exists. The OnKill callback clears the
				// field, so a later Render can animate again.
				if (_numberSequence == null)
				{
					_numberSequence = DOTween.Sequence();
					// The punch scales by half of unit size over 0.3 seconds.
					_numberSequence.Append(CountText.transform.DOPunchScale(Vector3.one * 0.5f, 0.3f)).OnKill(() => _numberSequence = null);
				}
			}
			else
			{
				_dontAnimate = false;
			}
		}

		public struct ViewData
		{
			public string Name;
			public string Description;
			public string BuyButtonText;
			public string PriceText;
			public string CountText;
			public bool CanBuy;
			public bool CanSpeedup;
			public string TimeText;
			public DateTimeComponent ActiveComponent;
			public SpeedUpTokenType Type;
		}
	}
