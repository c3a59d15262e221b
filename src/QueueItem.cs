/*
 * Shows one row of a queue list and relays its remove clicks. SetViewData copies a ViewData
 * snapshot into the row's text, images and panels, and keeps the ID so later clicks can name the
 * entry. The remove button reports how many clicks it counted, and that count is raised with the
 * stored Id through RemoveButtonClicked. InitializeTimeMap passes the click-rate table on to that
 * button, and the row listens to the button only while enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class QueueItem : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI _textField;
	[SerializeField] private Image _backgroundImage;
	[SerializeField] private TextMeshProUGUI _timeTextField;
	[SerializeField] private Image _fillImage;
	[SerializeField] private GameObject _fillPanel;
	[SerializeField] private GameObject _checkMark;
	[SerializeField] private GameObject _pendingPanel;
	[SerializeField] private GameObject _amountDialog;
	[SerializeField] private TextMeshProUGUI _amountLeft;

	[SerializeField] 
	private RepeatableClickButton _repeatableRemoveClickButton;

	/// <summary>
	/// Assigned only by SetViewData; OnRemoveButtonClick reports this value, so it identifies
	/// whichever entry was last written into this row.
	/// </summary>
	protected int Id;

	public event Action<int, int> RemoveButtonClicked;

	public void SetViewData(ViewData viewData)
	{
		Id = viewData.ID;
		_backgroundImage.sprite = viewData.Icon;
		SetEntityCountText(viewData.CountText);
		SetTimeText(viewData.TimerText);
		SetFillAmount(viewData.FillAmount);
		SetFillPanelActive(viewData.FillPanelActive);
		SetAmountDialogVisibility(viewData.IsDialogActive, viewData.DialogText);

		// A finished entry shows the check mark and always hides the pending panel, ignoring
		// IsPending; otherwise IsPending alone decides the pending panel.
		if (viewData.CheckMarkActive)
		{
			SetUnitComplited(viewData.CheckMarkActive);
		}
		else
		{
			SetCheckMarkActive(viewData.CheckMarkActive);
			SetPendingPanelActive(viewData.IsPending);
		}
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means a disabled or pooled row cannot raise
	/// remove clicks.
	/// </summary>
	private void OnEnable()
	{
		_repeatableRemoveClickButton.OnClick += OnRemoveButtonClick;
	}

	private void OnDisable()
	{
		_repeatableRemoveClickButton.OnClick -= OnRemoveButtonClick;
	}

	private void OnRemoveButtonClick(int count)
	{
		if (RemoveButtonClicked != null)
		{
			RemoveButtonClicked(Id, count);
		}
	}

	internal void SetEntityCountText(int entityCount)
	{
		// For example, a count of 3 displays as "3x".
		var entityCountText = String.Format("{0}x", entityCount);
		_textField.text = entityCountText;
	}

	internal void SetTimeText(string text)
	{
		_timeTextField.text = text;
	}

	internal void SetFillAmount(float fillAmount)
	{
		_fillImage.fillAmount = fillAmount;
	}

	internal void SetFillPanelActive(bool active)
	{
		_fillPanel.SetActive(active);
	}

	internal void SetPendingPanelActive(bool active)
	{
		_pendingPanel.SetActive(active);
	}

	internal void SetCheckMarkActive(bool active)
	{
		_checkMark.SetActive(active);
	}

	/// <summary>
	/// Shows the check mark and hides the pending panel together, so the two never appear at once.
	/// </summary>
	internal void SetUnitComplited(bool active)
	{
		SetCheckMarkActive(active);
		SetPendingPanelActive(!active);
	}

	internal void SetAmountDialogVisibility(bool state, string amountLeft)
	{
		_amountDialog.gameObject.SetActive(state);
		_amountLeft.text = amountLeft;
	}

	public void InitializeTimeMap(Dictionary<int, ClickRate> timeMap)
	{
		_repeatableRemoveClickButton.SetTimeMap(timeMap);
	}

	/// <summary>
	/// Plain data carrier filled by the queue mediator and read by SetViewData; instances come from
	/// a shared pool and are reused across refreshes.
	/// </summary>
	public class ViewData
	{
		public int ID;
		public Sprite Icon;
		public int Level;
		public int CountText;
		public bool Active;
		public string TimerText;
		public float FillAmount;
		public bool FillPanelActive;
		public bool CheckMarkActive;
		public bool IsPending;
		public bool IsDialogActive;
		public string DialogText;
	}
}
