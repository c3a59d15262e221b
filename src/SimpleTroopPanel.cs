using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A trained troop in the training center's grid: icon, count, level and a remove button that
/// repeats while held. Each removal reports the troop's entity ID.
/// </summary>
public class SimpleTroopPanel : MonoBehaviour
{
    [SerializeField]
    private Image _troopImage;
    [SerializeField]
    private TextMeshProUGUI _troopCountTextField;
    [SerializeField]
    private TextMeshProUGUI _levelTextField;
    [SerializeField]
    private RepeatableClickButton _removeTroopButton;

    public event Action<int> RemoveButtonClicked;

    /// <summary>
    /// Set by the owner once it has subscribed to RemoveButtonClicked, so it never subscribes twice.
    /// </summary>
    public bool ActionAdded;

    private int _entityID = -1;

    public void Initialize(QueueItem.ViewData data)
    {
        _entityID = data.ID;
        _troopImage.sprite = data.Icon;
        if (_troopCountTextField != null)
            _troopCountTextField.text = $"x{data.CountText}";
        if (_levelTextField != null)
            _levelTextField.text = data.Level.ToString();
    }

    public void InitializeTimeMap(Dictionary<int, ClickRate> timeMap)
    {
        _removeTroopButton.SetTimeMap(timeMap);
    }

    public void SetRemoveButtonActive(bool active)
    {
        _removeTroopButton.gameObject.SetActive(active);
    }

    private void OnEnable()
    {
        _removeTroopButton.OnClick += OnRemoveButtonClick;
    }

    private void OnDisable()
    {
        _removeTroopButton.OnClick -= OnRemoveButtonClick;
    }

    /// <summary>
    /// A held button clicks several times at once: one troop is removed for each.
    /// </summary>
    private void OnRemoveButtonClick(int count)
    {
        for (int i = 0; i < count; i++)
        {
            RemoveButtonClicked?.Invoke(_entityID);
        }
    }
}
