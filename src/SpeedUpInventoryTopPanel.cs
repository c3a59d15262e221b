/*
 * A self-contained Unity UI panel that shows one speed-up target: its icon, name, description, a
 * timer with a fill bar, and a button for finishing it free. Callers push content through
 * UpdateView, UpdateTimer, SetFreeSpeedUpActive and SetFreeTimeLeft. The panel raises
 * ButtonClicked when the free button is pressed.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpeedUpInventoryTopPanel : MonoBehaviour
{
    [SerializeField]
    private Image _ico;
    [SerializeField]
    private TextMeshProUGUI _nameTextField;
    [SerializeField]
    private TextMeshProUGUI _timeTextField;
    [SerializeField]
    private TextMeshProUGUI _freeTimeLeft;
    [SerializeField]
    private Image _progressImage;
    [SerializeField]
    private TextMeshProUGUI _descriptionTextField;
    [SerializeField]
    private Button _freeSpeedUpButton;
    [SerializeField]
    private GameObject _freeInactiveBackground;

    /// <summary>
    /// Holds the last value passed to SetFreeSpeedUpActive, so OnEnable can restore it. It defaults
    /// to false, so the button stays non-interactable until it is set to true.
    /// </summary>
    private bool _freeState;
    public event Action ButtonClicked;

    public class ViewData
    {
        public Sprite Icon;
        public string Name;
        public string DescriptionText;
        public string FreeTimeText;
    }
    private void OnEnable()
    {
        // Reapplies the stored state when the panel is shown again.
        _freeSpeedUpButton.interactable = _freeState;
        _freeSpeedUpButton.onClick.AddListener(OnClicked);
    }

    private void OnDisable()
    {
        _freeSpeedUpButton.onClick.RemoveListener(OnClicked);
    }

    public void UpdateView(ViewData data)
    {
        // A null data object leaves every field as it was.
        if (data == null)
        {
            return;
        }
        
        _ico.sprite = data.Icon;
        _nameTextField.text = data.Name;
        // SetFreeTimeLeft writes to this same field, so whichever of the two is called last wins.
        _freeTimeLeft.text = data.FreeTimeText;
        _descriptionTextField.text = data.DescriptionText;
    }

    public void OnClicked()
    {
        if (ButtonClicked != null)
        {
            ButtonClicked();
        }
    }

    public void UpdateTimer(string timerText, float fillAmount)
    {
        _timeTextField.text = timerText;
        _progressImage.fillAmount = fillAmount;
    }

    public void SetFreeSpeedUpActive(bool state)
    {
        _freeState = state;
        _freeSpeedUpButton.interactable = state;
        // The inactive background is shown exactly when the free button cannot be pressed.
        _freeInactiveBackground.SetActive(!state);
    }

    public void SetFreeTimeLeft(string text)
    {
        _freeTimeLeft.text = text;
    }
}
