using jalnemex.strategy.alerts;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
/// <summary>
/// Shows an alert with a fade-in, a hold and a fade-out through a DOTween sequence.
/// </summary>
public class AlertView : MonoBehaviour
{
	//====Settings
	float _maxMessageAlpha = 0.5f;
	float _messageFadeInDuration = 0.5f;
	float _messageFadeOutDuration = 0.1f;
	float _messageDuration = 2.5f;

	//====Fields
	[SerializeField] TextMeshProUGUI _messageTextField;
	[SerializeField] Image _background;

	[Header("Alert Colors")]
	[SerializeField] Color _normalColor;
	[SerializeField] Color _warningColor;
	[SerializeField] Color _errorColor;

	float _minMessageAlpha = 0f;
	float _messageAlpha;
	Color _tmpColor;
	Sequence _sequence;
	bool _isFading = false;

	/// <summary>
	/// Enabling the object starts the display, so text and type should be set before enabling.
	/// </summary>
	void OnEnable()
	{
		ShowMessageForAWhile();
	}

	void OnDisable()
	{
		// Prevents the tween from running on a disabled view.
		if (_sequence != null)
			_sequence.Kill();
	}

	//===To set message which player will see
	internal void SetMessage(string msgText)
	{
		_messageTextField.text = msgText;
	}

	//====Setting spesific alert to different colors (Normal,Warrning,Error)
	internal void SetMessageType(AlertType alertType)
	{
		switch (alertType)
		{
			case AlertType.Normal: _background.color = _normalColor; break;
			case AlertType.Warning: _background.color = _warningColor; break;
			case AlertType.Error: _background.color = _errorColor; break;
		}
	}

	public void ShowMessageForAWhile()
	{
		//we killing past sequence if it was runned previously
		if (_sequence != null)
		{
			// A new message restarts the timing instead of stacking sequences.
			_sequence.Kill();
		}

		// Hook to animate in message text.
		_sequence = DOTween.Sequence();

		// Animate message text by making it appear, waiting for a while and then disappear.
		if (_messageAlpha == _minMessageAlpha)
		{
			_sequence.Append(
				DOVirtual.Float(_minMessageAlpha, _maxMessageAlpha, _messageFadeInDuration, UpdateMessageAlpha)
			);
		}
		_sequence.AppendInterval(_messageDuration);
		// From here on the text fades with the background instead of staying brighter.
		_sequence.AppendCallback(delegate ()
		{
			_isFading = true;
		});
		_sequence.Append(
			DOVirtual.Float(_maxMessageAlpha, _minMessageAlpha, _messageFadeOutDuration, UpdateMessageAlpha)
		);

		_sequence.OnComplete(delegate ()
		{
			// Forces full transparency so the next call fades in again.
			UpdateMessageAlpha(0.0f);
			_isFading = false;
		});
	}

	void UpdateMessageAlpha(float value)
	{
		_messageAlpha = value;
		_tmpColor = _background.color;
		_tmpColor.a = value;
		_background.color = _tmpColor;
		Debug.Log("FADING VALUE :: " + _isFading);
		// Before the fade-out the text is shifted up by 1 - max, e.g. a background alpha of 0.5
		// gives a text alpha of 1.0.
		_messageTextField.alpha = _isFading ? value : value + (1f - _maxMessageAlpha);
	}
}
