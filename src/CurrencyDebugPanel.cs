/*
 * Turns a typed amount into an add or remove request for one currency. Each button parses the
 * input field and raises its event with the configured currency type, but only when someone is
 * listening and the value is positive. Button listeners are attached in OnEnable and detached in
 * OnDisable, so clicks do nothing while the component is disabled.
 */
using System;
using jalnemex.strategy.currency;
using UnityEngine;
using UnityEngine.UI;


public class CurrencyDebugPanel : MonoBehaviour
{
    /// <summary>
    /// Set in the inspector; every event this panel raises carries this type.
    /// </summary>
    [SerializeField] private CurrencyType _currencyType;
    [SerializeField] private Button _addButton;
    [SerializeField] private Button _removeButton;
    
    [SerializeField] private InputField _inputField;

    public event Action<CurrencyType, int> OnAddButtonClicked;
    public event Action<CurrencyType, int> OnRemoveButtonClicked;

    private void OnEnable()
    {
        _addButton.onClick.AddListener(OnButtonClick);
        _removeButton.onClick.AddListener(OnRemoveButtonClick);
    }

    private void OnDisable()
    {
        _addButton.onClick.RemoveListener(OnButtonClick);
        _removeButton.onClick.RemoveListener(OnRemoveButtonClick);
    }

    private void OnRemoveButtonClick()
    {
        int actinValue = Int32.Parse(_inputField.text);
        
        // Zero and negative amounts are parsed but dropped, so "-5" or "0" raises nothing.
        if (OnRemoveButtonClicked != null && actinValue > 0)
        {
            OnRemoveButtonClicked(_currencyType,actinValue);
        }
    }

    private void OnButtonClick()
    {
        int actinValue = Int32.Parse(_inputField.text);
        
        if (OnAddButtonClicked != null && actinValue > 0)
        {
            OnAddButtonClicked(_currencyType,actinValue);
        }
    }
}
