/*
 * Makes two UI Toggles act as one switch. Each toggle's onValueChanged calls HandleToggle, which
 * either flips the state through ToggleActive or turns the other toggle on so that its callback
 * does the flip. ToggleActive shows one toggle's children, hides the other's and raises
 * ToggleSwitched.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ToggleText : MonoBehaviour
{
	[SerializeField]
	private Toggle ToggleOn;

	[SerializeField]
	private Toggle ToggleOff;

	[SerializeField]
	private bool IsActive;

	private bool _wasOn;

	private bool _initialized;

	public event Action<bool> ToggleSwitched;

	public void Start()
	{
		((UnityEvent<bool>)(object)ToggleOn.onValueChanged).AddListener((UnityAction<bool>)delegate
		{
			HandleToggle(pressedOn: true);
		});
		((UnityEvent<bool>)(object)ToggleOff.onValueChanged).AddListener((UnityAction<bool>)delegate
		{
			HandleToggle(pressedOn: false);
		});
		_wasOn = !IsActive;
		if (IsActive)
		{
			ToggleOff.isOn = true;
		}
		else
		{
			ToggleOn.isOn = true;
		}
		// Set last, because the isOn assignment above can run HandleToggle and ToggleActive, and
		// this flag keeps that start-up pass from raising ToggleSwitched.
		_initialized = true;
	}

	public void SetOn(bool value)
	{
		if (!_initialized)
		{
			IsActive = !value;
		}
		else
		{
			ToggleOn.isOn = !value;
		}
	}

	private void ToggleActive(bool active)
	{
		_wasOn = active;
		if (active)
		{
			LoopActive(ToggleOn, value: true);
			LoopActive(ToggleOff, value: false);
		}
		else
		{
			LoopActive(ToggleOff, value: true);
			LoopActive(ToggleOn, value: false);
		}
		if (_initialized && this.ToggleSwitched != null)
		{
			this.ToggleSwitched(active);
		}
	}

	private void HandleToggle(bool pressedOn)
	{
		// Pressing the toggle that matches the current state turns the other one on instead, so
		// the change returns through that toggle's own callback.
		if (_wasOn == pressedOn)
		{
			if (pressedOn)
			{
				ToggleOff.isOn = true;
			}
			else
			{
				ToggleOn.isOn = true;
			}
		}
		else
		{
			ToggleActive(!_wasOn);
		}
	}

	private void LoopActive(Toggle toggle, bool value)
	{
		foreach (Transform item in ((Component)toggle).transform)
		{
			((Component)item).gameObject.SetActive(value);
		}
	}
}
