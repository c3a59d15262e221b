/*
 * Drives one small troop entry in a queue-style list: it shows the troop's icon, count and level,
 * and reports clicks on its remove button. Initialize copies an ID and the display values from a
 * QueueItem.ViewData, and the remove click then raises RemoveButtonClicked with that ID. The
 * button listener is attached in OnEnable and detached in OnDisable, so only an active panel
 * reacts to clicks.
 */
using jalnemex.core;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SmallTroopPanel : MonoBehaviour
{
    [SerializeField]
    private Image _troopImage;
    [SerializeField]
    private TextMeshProUGUI _troopCountTextField;
    [SerializeField]
    private Button _removeTroopButton;
    [SerializeField]
    private TextMeshProUGUI _levelTextField;
    /// <summary>
    /// Raised with the stored entity ID, so a subscriber can tell which of several panels was
    /// clicked.
    /// </summary>
    public event Action<int> RemoveButtonClicked;
    /// <summary>
    /// Stays -1 until Initialize runs, so a click before initialization reports -1.
    /// </summary>
    private int _entityID = -1;

    /// <summary>
    /// Stores the ID before filling the visuals, so any later click refers to this data entry.
    /// </summary>
    internal void Initialize(QueueItem.ViewData data)
    {
        _entityID = data.ID;
        SetTroopImage(data.Icon);
        SetTroopCount(data.CountText);
        SetTroopLevel(data.Level);
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps exactly one listener through repeated
    /// enable/disable cycles.
    /// </summary>
    private void OnEnable()
    {
        _removeTroopButton.onClick.AddListener(OnRemoveButtonClick);
    }


    private void OnDisable()
    {
        _removeTroopButton.onClick.RemoveListener(OnRemoveButtonClick);
    }

    private void OnRemoveButtonClick()
    {
        RemoveButtonClicked?.Invoke(_entityID);
    }

    public void SetTroopImage(Sprite icon)
    {
        _troopImage.sprite = icon;
    }

    /// <summary>
    /// The count text field is optional; when it is unassigned the call does nothing. A count of 5
    /// shows as "x5".
    /// </summary>
    public void SetTroopCount(int count)
    {
        if(_troopCountTextField != null)
            _troopCountTextField.text = $"x{count}";
    }

    /// <summary>
    /// The level field is also optional and shows the bare number, e.g. "3".
    /// </summary>
    public void SetTroopLevel(int level)
    {
        if(_levelTextField != null)
            _levelTextField.text = level.ToString();
    }

    /// <summary>
    /// Hides or shows the whole button object, which also takes it out of the layout.
    /// </summary>
    public void SetRemoveButtonActive(bool active)
    {
        _removeTroopButton.gameObject.SetActive(active);
    }
}
